/*
 * Applies the NextAppointment column change once and prints whether it succeeded.
 */
namespace DBPatcher
{
    class Program
    {
        static void Main(string[] args)
        {
            DataAccess dataAccess = new DataAccess();
            System.Console.WriteLine(dataAccess.ChangeColumnType() ? "TB_Visit.NextAppointment is now a Date column" : "TB_Visit.NextAppointment was not changed");
        }
    }
}
