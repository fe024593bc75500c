/*
 * Holds a user's integer ID and the DateTime StartDate.
 */
namespace ZenvoTro.Model
{
    using System;

    public class User
    {
        public int ID { get; set; }
        public DateTime StartDate { get; set; }
    }
}
