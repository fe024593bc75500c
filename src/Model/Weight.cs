/*
 * Data holder for one weight reading: an Id, a decimal CurrentWeight and its Date.
 */
namespace ZenvoTro.Model
{
    using System;

    public class Weight
    {
        public int Id { get; set; }
        public decimal CurrentWeight { get; set; }
        public DateTime Date { get; set; }
    }
}
