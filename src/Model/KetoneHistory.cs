/*
 * Holds one string, ListOfKeytones, and the class has no other members.
 */
namespace ZenvoTro.Model
{
    public class KetoneHistory
    {
        public string ListOfKeytones { get; set; }
    }
}
