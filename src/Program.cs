namespace DBPatcher
{
    class Program
    {
        static void Main(string[] args)
        {
            DataAccess dataAccess = new DataAccess();
            // The result is ignored, so a failed conversion exits silently.
            dataAccess.ChangeColumnType();
        }
    }
}
