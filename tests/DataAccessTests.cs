/*
 * Each test rebuilds the TB_Visit table through DataAccess with its own rows and then checks one
 * behaviour against it. The behaviours checked are converting the NextAppointment column from text
 * to date through the program's entry point, and counting, reading and existence queries.
 */
using System;
using System.IO;
using Xunit;

namespace DBPatcher
{
    public class DataAccessTests
    {
        /// <summary>
        /// Names are lowercase because the backing PostgreSQL database folds unquoted identifiers
        /// such as TB_Visit to lowercase in its information schema.
        /// </summary>
        const string ColumnType = "SELECT DATA_TYPE FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'tb_visit' AND COLUMN_NAME = 'nextappointment'";

        static DataAccess Visits(string rows)
        {
            DataAccess dataAccess = new DataAccess();
            // Dropping first means each test sees only the rows it passes in.
            dataAccess.InsertUpdateDelete("DROP TABLE IF EXISTS TB_Visit");
            dataAccess.InsertUpdateDelete("CREATE TABLE TB_Visit (VisitID INT, NextAppointment VARCHAR(20))");
            dataAccess.InsertUpdateDelete("INSERT INTO TB_Visit VALUES " + rows);
            return dataAccess;
        }

        [Fact]
        public void ProgramChangesDateStringsToDate()
        {
            DataAccess dataAccess = Visits("(1, '2026-12-20'), (2, '2027-01-05')");
            StringWriter output = new StringWriter();
            // Console output is captured so the entry point's message can be compared.
            Console.SetOut(output);
            // Runs the program's Main with no arguments through reflection.
            typeof(DataAccess).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
            Assert.Equal("TB_Visit.NextAppointment is now a Date column", output.ToString().Trim());
            Assert.Equal("date", dataAccess.GetValue(ColumnType, "DATA_TYPE"));
            Assert.True(dataAccess.IsAvailable("SELECT 1 FROM TB_Visit WHERE NextAppointment = DATE '2027-01-05'"));
            Assert.True(dataAccess.TestConnection());
        }

        [Fact]
        public void ChangeColumnTypeFailsOnNoDate()
        {
            DataAccess dataAccess = Visits("(1, 'soon')");
            // 'soon' is not a date, so the change fails and the column stays text.
            Assert.False(dataAccess.ChangeColumnType());
            Assert.Equal("character varying", dataAccess.GetValue(ColumnType, "DATA_TYPE"));
        }

        [Fact]
        public void InsertUpdateDeleteCountsRowsAndThrows()
        {
            DataAccess dataAccess = Visits("(1, 'a'), (2, 'b'), (3, 'c')");
            // Two rows match, VisitID 2 and 3.
            Assert.Equal(2, dataAccess.InsertUpdateDelete("DELETE FROM TB_Visit WHERE VisitID > 1"));
            Assert.ThrowsAny<Exception>(() => dataAccess.InsertUpdateDelete("DELETE FROM TB_Missing"));
        }

        [Fact]
        public void GetValueAndIsAvailableReadFirstRow()
        {
            DataAccess dataAccess = Visits("(1, ' soon '), (2, 'later')");
            // Only the first row is read, and its ' soon ' comes back trimmed as 'soon'.
            Assert.Equal("soon", dataAccess.GetValue("SELECT * FROM TB_Visit ORDER BY VisitID", "NextAppointment"));
            // A query with no rows gives an empty string.
            Assert.Equal("", dataAccess.GetValue("SELECT * FROM TB_Visit WHERE VisitID = 3", "NextAppointment"));
            Assert.True(dataAccess.IsAvailable("SELECT * FROM TB_Visit WHERE VisitID = 2"));
            Assert.False(dataAccess.IsAvailable("SELECT * FROM TB_Visit WHERE VisitID = 3"));
        }
    }
}
