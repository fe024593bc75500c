/*
 * Data holder for one ketone reading: an Id, a decimal Measurement and its Date.
 */
namespace ZenvoTro.Model
{
    using System;

    public class Ketone
    {
        public int Id { get; set; }
        public decimal Measurement { get; set; }
        public DateTime Date { get; set; }
    }
}
