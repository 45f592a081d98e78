/*
 * Opens and reads an Azure assessment SQLite database. The constructors pass a file path, stream
 * or byte array to the base class. Initialize reads culture, GUID and run date from the
 * collectionDetails table, applying the culture before any run date is parsed. OpenDatabase builds
 * the connection, trying two parameter sets in turn, and GetVirtualMachineCount counts
 * azureVirtualMachine rows through the db connection held by the base class.
 */
using System;
using System.Data;
using System.Globalization;
using System.Threading;
using Utility;

namespace NetworkAssessment.SQLite.Data
{
    /// <summary>
    /// This class inherits from AssessmentData and specifically addresses the data collected from Azure
    /// </summary>
    public class AzureData : AssessmentData
    {
        public string initiatedBy = "";

        public AzureData() { }
        public AzureData(string dbFile) : base(dbFile) { }
        public AzureData(System.IO.Stream data, string tempWorkingDirectory, long lengthEstimate) : base(data, tempWorkingDirectory, lengthEstimate) { }
        public AzureData(byte[] dbBytes, string tempWorkingDirectory) : base(dbBytes, tempWorkingDirectory) { }

        protected override void Initialize() {
            CultureInfo save_ci = Thread.CurrentThread.CurrentCulture;
            try {
                // An empty stored culture becomes en-US, and SetCulture is called before any run
                // date is parsed below.
                db.ExecuteScalar("SELECT value from collectionDetails where UPPER(property) = 'CULTURE'", ref culture);
                if (culture == "")
                    culture = "en-US";
                SetCulture();

                string rundateformatted = "";
                DataTable dt = new DataTable();
                // Property names are compared upper-cased, so the stored casing does not matter.
                // When a property appears twice, the last row read wins.
                string error = db.GetDataTable("SELECT property, value from collectionDetails where UPPER(property) = 'RUNDATE' OR UPPER(property) = 'RUNDATEFORMATTED' OR UPPER(property) = 'GUID'", ref dt);
                foreach (DataRow dr in dt.Rows) {
                    string property = Convert.ToString(dr[0]);
                    string value = Convert.ToString(dr[1]);

                    // A row that throws is skipped and the remaining rows are still read. An
                    // example is a RUNDATE that ParseDate rejects.
                    try {
                        if (property.ToUpper() == "GUID") {
                            guid = value;
                        }
                        else if (property.ToUpper() == "RUNDATE") {
                            runDate = NetworkAssessmentParser.ParseDate(value);
                        }
                        else if (property.ToUpper() == "RUNDATEFORMATTED") {
                            rundateformatted = value.Trim();
                        }                        
                    }
                    catch (Exception) {
                        continue;
                    }
                }

                // RUNDATEFORMATTED is applied after the loop, so when it parses with
                // FORMAT_RUNDATEFORMATTED it overrides RUNDATE whatever the row order. A failed
                // parse is swallowed, and the RUNDATE value, if any, stays.
                try {
                    if (rundateformatted != "") {
                        System.DateTime tempDate = System.DateTime.ParseExact(rundateformatted, FORMAT_RUNDATEFORMATTED, System.Threading.Thread.CurrentThread.CurrentCulture, System.Globalization.DateTimeStyles.AllowWhiteSpaces);
                        runDate = tempDate;
                    }
                }
                catch {
                }

                
            }
            catch (Exception ex) {
                throw ex;
            }            
        }

        /// <summary>
        /// Returns an open connection that passed TestAzureConnection, trying extraDbParams first
        /// and extraDbParamsNoPwd second. A candidate that fails to open or test is closed before
        /// the next try. Null is returned when both fail or anything throws; a thrown exception is
        /// first written to the console.
        /// </summary>
        public override SQLiteDatabase OpenDatabase(string dbfile)
        {
            try
            {
                if (dbfile.StartsWith("\\\\"))
                {
                    // UNC paths get their leading \'s doubled for the connection string
                    dbfile = "\\\\" + dbfile;
                }

                // Try to open the database using PWD first
                string connectionString = "Data Source=" + dbfile + ";" + extraDbParams;
                SQLiteDatabase newDb = new SQLiteDatabase(connectionString);
                String error;
                error = newDb.Open();
                if (error == "")
                {
                    error = newDb.TestAzureConnection();
                    if (error == "")
                    {
                        return newDb;
                    }
                }
                newDb.Close();

                // Try not using PWD
                string connectionString2 = "Data Source=" + dbfile + ";" + extraDbParamsNoPwd;
                SQLiteDatabase newDb2 = new SQLiteDatabase(connectionString2);
                error = newDb2.Open();
                if (error == "")
                {
                    error = newDb2.TestAzureConnection();
                    if (error == "")
                    {
                        return newDb2;
                    }
                }
                newDb2.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }            
            return null;
        }

        /// <summary>
        /// Returns a count of the virtual machines
        /// </summary>
        /// <returns></returns>        
        public int GetVirtualMachineCount()
        {
            // count(*) gives one row. A -1 from GetIntFromDataRow is treated as no value, so the
            // result stays 0, as it does when the table has no rows.
            int intReturned = 0;
            DataTable dt = new DataTable();
            string error = db.GetDataTable("select count(*) from azureVirtualMachine", ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                int value = SQLiteDatabase.GetIntFromDataRow(dr, 0);
                if (value != -1)
                {
                    intReturned = value;
                }
            }
            return intReturned;
        }
    }
}
