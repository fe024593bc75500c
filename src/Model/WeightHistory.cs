/*
 * Holds one string, ListOfWeights, and the class has no other members.
 */
namespace ZenvoTro.Model
{
    public class WeightHistory
    {
        public string ListOfWeights { get; set; }
    }
}
