/*
 * Wraps one string, ShoppingList, and Settings stores instances as XML.
 */
namespace ZenvoTro.Model
{
    public class WeeklyCheckList
    {
        public string ShoppingList { get; set; }
    }
}
