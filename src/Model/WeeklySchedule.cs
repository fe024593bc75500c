/*
 * Schedule row linking the Day_Id, Meal_Type and Recipe_Id integers with a Schedule_Type string.
 */
namespace ZenvoTro.Model
{
    public class WeeklySchedule
    {
        public int Id { get; set; }
        public int Day_Id { get; set; }
        public int Meal_Type { get; set; }
        public int Recipe_Id { get; set; }
        public string Schedule_Type { get; set; }
    }
}
