/*
 * Plain data holder pairing an integer Id with a Methods string.
 */
namespace ZenvoTro.Model
{
    public class Method
    {
        public int Id { get; set; }
        public string Methods { get; set; }
    }
}
