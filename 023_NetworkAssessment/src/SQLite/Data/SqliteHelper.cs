/*
 * Static helpers for the assessment's SQLite data files: extracting a .s3db file from a zip
 * archive, opening a database with and then without a password, reading typed values out of
 * DataRows, and writing objects into tables through reflection. The write path runs
 * ObjectToDatabase, which turns an object's simple fields into a column-name-to-text dictionary
 * through ObjectToExistingDictionary, adds any parent id and extra values, and hands the result to
 * FieldsToDatabase for insertion with retries. Nearly every method catches its own exceptions, so
 * failures show up only as default return values or rows that were not written.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Autofac;
using MindFusion.Diagramming;
using NetworkDetectiveHelper;
using Newtonsoft.Json;
using NLog;
using Utility;
using Ionic.Zip;
using System.Linq;
using System.Data.SQLite;

namespace NetworkAssessment.SQLite.Data
{
    public class SqliteHelper
    {
        /// <summary>
        /// Static initializers run in text order, so this must stay above extraDbParams, which
        /// copies the value once; changing dbpwd later does not change extraDbParams.
        /// </summary>
        public static string dbpwd = "DB_PASSWORD_PLACEHOLDER";
        public static string databaseConnectionString = "Data Source=ndf.s3db;";
		
		/// <summary>
		/// The same options as extraDbParams without the Password entry, used for the second open
		/// attempt.
		/// </summary>
		public static string extraDbParamsNoPwd = "FailIfMissing=True; Connection Timeout=120;Version=3;Pooling=True;Max Pool Size=200; Journal Mode=Off; Synchronous=Full;UTF16Encoding=True;";
        public static string extraDbParams = "FailIfMissing=True; Connection Timeout=120;Version=3;Pooling=True;Max Pool Size=200; Journal Mode=Off; Synchronous=Full;UTF16Encoding=True;Password=" + dbpwd;

		private static object dbLock = new object();

        /// <summary>
        /// Extracts every entry whose name ends in .s3db, ignoring case, into outdir, overwriting
        /// existing files, and leaves s3dbFile set to the last such entry that passed the folder
        /// check; with none, s3dbFile keeps its incoming value. Exceptions from ZipFile.Read are
        /// not caught here.
        /// </summary>
        public static void ExtractS3DB( string ziparchive, string outdir, ref string s3dbFile )
        {
            using( ZipFile zipfile = ZipFile.Read( ziparchive ) )
            {
                foreach( ZipEntry e in zipfile )
                {
                    // A failure on one entry is swallowed so the remaining entries are still
                    // tried.
                    try
                    {
                        if( e.FileName.ToLower().EndsWith( ".s3db" ) )
                        {
                            // Entries whose resolved path lands outside outdir are skipped without
                            // being extracted.
                            if( !IsEntryInsideFolder( outdir, e.FileName ) )
                            {
                                continue;
                            }
                            s3dbFile = e.FileName;
                            e.Extract( outdir, ExtractExistingFileAction.OverwriteSilently );
                        }
                    }
                    catch
                    {                        
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the entry against the base folder and checks the result still starts with it,
        /// e.g. base C:\out with entry ..\x.s3db resolves to C:\x.s3db and fails; an empty outdir
        /// means the current directory.
        /// </summary>
        private static bool IsEntryInsideFolder( string outdir, string entryName )
        {
            string baseDir = System.IO.Path.GetFullPath( string.IsNullOrEmpty( outdir ) ? "." : outdir );
            // Ending the base with a separator keeps a sibling such as C:\outer from passing as
            // inside C:\out.
            if( !baseDir.EndsWith( System.IO.Path.DirectorySeparatorChar.ToString() ) )
            {
                baseDir += System.IO.Path.DirectorySeparatorChar;
            }
            string target = System.IO.Path.GetFullPath( System.IO.Path.Combine( baseDir, entryName ) );
            return target.StartsWith( baseDir, StringComparison.OrdinalIgnoreCase );
        }
		
		        /// <summary>
		        /// Tries the password connection string first and, if Open or TestConnection
		        /// reports an error, closes it and tries again without a password; returns null
		        /// when both fail or any exception is thrown, which is only written to the console.
		        /// </summary>
		        public static SQLiteDatabase OpenDatabase( string dbfile )
        {
            try
            {
                // A path starting with two backslashes gets two more in front, so
                // \\server\share\a.s3db goes into the connection string as
                // \\\\server\share\a.s3db.
                if( dbfile.StartsWith( "\\\\" ) )
                {
                    dbfile = "\\\\" + dbfile;
                }

                // This is brittle
				string connStr = "Data Source=" + dbfile + ";" + extraDbParams;
                SQLiteDatabase SQLitedb = new SQLiteDatabase( connStr );

                // Open and TestConnection report failure as non-empty error text; only an empty
                // string from both counts as success.
                string err = SQLitedb.Open();
                if( err == "" )
                {
                    err = SQLitedb.TestConnection();                    
                    if( err == "" )
                    {
                        return SQLitedb;
                    }
                }

                SQLitedb.Close();

                
				string connStrNoPwd = "Data Source=" + dbfile + ";" + extraDbParamsNoPwd;
                SQLiteDatabase SQLitedbNoPwd = new SQLiteDatabase( connStrNoPwd );
                err = SQLitedbNoPwd.Open();
                if( err == "" )
                {
                    err = SQLitedbNoPwd.TestConnection();                    
                    if( err == "" )
                    {
                        return SQLitedbNoPwd;
                    }
                }

                SQLitedbNoPwd.Close();
            }
            catch( Exception e1 )
            {
                Console.WriteLine( e1.ToString() );
            }

            return null;
        }

		
		
        /// <summary>
        /// Same two-step open as OpenDatabase, but each connection is checked with
        /// TestRSOPConnection instead of TestConnection.
        /// </summary>
        public static SQLiteDatabase OpenRSOPDatabase( string dbfile )
        {
            try
            {
                if( dbfile.StartsWith( "\\\\" ) )
                {
                    dbfile = "\\\\" + dbfile;
                }

                // This is brittle
				string connStr = "Data Source=" + dbfile + ";" + extraDbParams;
                SQLiteDatabase SQLitedb = new SQLiteDatabase( connStr );

                string err = SQLitedb.Open();
                if( err == "" )
                {
                    err = SQLitedb.TestRSOPConnection();                    
                    if( err == "" )
                    {
                        return SQLitedb;
                    }
                }

                SQLitedb.Close();

                
				string connStrNoPwd = "Data Source=" + dbfile + ";" + extraDbParamsNoPwd;
                SQLiteDatabase SQLitedbNoPwd = new SQLiteDatabase( connStrNoPwd );
                err = SQLitedbNoPwd.Open();
                if( err == "" )
                {
                    err = SQLitedbNoPwd.TestRSOPConnection();                    
                    if( err == "" )
                    {
                        return SQLitedbNoPwd;
                    }
                }

                SQLitedbNoPwd.Close();

            }
            catch( Exception e1 )
            {
                Console.WriteLine( e1.ToString() );
            }

            return null;
        }

        /// <summary>
        /// An invalid column index gives an empty string, and a DBNull value also becomes an empty
        /// string through Convert.ToString.
        /// </summary>
        public static string GetStringFromDataRow(DataRow row, int columnNum)
        {
            string value = "";
            try
            {
                value = Convert.ToString(row[columnNum]);
            }
            catch
            {
            }
            return value;
        }

        public static string GetStringFromDataRow(DataRow row, string columnName)
        {
            string value = "";
            try
            {
                value = Convert.ToString(row[columnName]);
            }
            catch
            {
            }
            return value;
        }

        /// <summary>
        /// Returns -1 when the column is missing, DBNull or not an integer, so a stored -1 cannot
        /// be told apart from a failed read.
        /// </summary>
        public static int GetIntFromDataRow(DataRow row, int columnNum)
        {
            
            int value = -1;
            try
            {
                value = Int32.Parse(Convert.ToString(row[columnNum]));
            }
            catch
            {
            }
            return value;
        }

        public static int GetIntFromDataRow( DataRow row, string columnName )
        {

            int value = -1;
            try
            {
                value = Int32.Parse( Convert.ToString( row[ columnName ] ) );
            }
            catch
            {
            }
            return value;
        }

        /// <summary>
        /// Double.Parse follows the current thread culture, so the decimal separator it expects
        /// changes with that culture; any failure gives -1.
        /// </summary>
        public static double GetDoubleFromDataRow( DataRow row, string columnName )
        {

            double value = -1;
            try
            {
                value = Double.Parse( Convert.ToString( row[ columnName ] ) );
            }
            catch
            {
            }
            return value;
        }

        /// <summary>
        /// Only text equal to true ignoring case gives true, so True and TRUE do, while 1, yes and
        /// DBNull give false.
        /// </summary>
        public static bool GetBoolFromDataRow(DataRow row, int columnNum)
        {
            
            try
            {
                string value = Convert.ToString(row[columnNum]);
                if (value.ToLower() == "true")
                    return true;
            }
            catch
            {
            }
            return false;
        }

        public static bool GetBoolFromDataRow(DataRow row, string columnName)
        {            
            try
            {
                string value = Convert.ToString(row[columnName]);
                if (value.ToLower() == "true")
                    return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Parses text such as 01:30:00 with TimeSpan.Parse; missing or unparseable values give a
        /// zero TimeSpan.
        /// </summary>
        public static TimeSpan GetTimeSpanFromDataRow(DataRow row, int columnNum)
        {
            TimeSpan value = new TimeSpan();
            try
            {
                string stringValue = Convert.ToString(row[columnNum]);
                value = TimeSpan.Parse(stringValue);                                 
            }
            catch
            {
            }
            return value;
        }

        // SQLite database interface

        /// <summary>
        /// Maps an arbitrary object into a database using reflection
        /// </summary>
        public static void ObjectToDatabase( SQLiteDatabase db, string table, object e, string parentIdName, int parentId )
        {
            ObjectToDatabase( db, table, e, parentIdName, parentId, null );
        }

        /// <summary>
        /// Maps an arbitrary object into a database using reflection
        /// </summary>
        public static void ObjectToDatabase( SQLiteDatabase db, string table, object e)
        {
            // The empty parentIdName keeps the main overload from adding a parent id column.
            ObjectToDatabase(db, table, e, "", -1, null );
        }

        /// <summary>
        /// Maps an arbitrary object into a database using reflection
        /// </summary>
        /// <param name="extraList">Extra values to be added to the database</param>
        public static void ObjectToDatabase( SQLiteDatabase db, string table, object e, string parentIdName, int parentId, Dictionary<string, string> extraList )
        {
            try
            {
                // Build a record of all public fields and their values
                Dictionary<string, string> data = ObjectToDictionary(e);               

                // If we actually had data, and we have all the bits and pieces we need, add the entry to the db
                if (data.Count < 1)
                    return;
                
                // Add any extra values
                if ( parentIdName != "" )
                    data.Add(parentIdName, parentId + "");
                
                // Add any extra values
                if ( extraList != null )
                {
                    // Dictionary.Add throws on a key already present from the fields or the parent
                    // id, and the catch below then drops the whole row silently.
                    foreach ( KeyValuePair<string, string> p in extraList )
                        data.Add( p.Key, p.Value );
                }

                // Do the real work
                FieldsToDatabase( db, table, data );
            }
            catch( Exception )
            {
            }
        }

        /// <summary>
        /// Inserts a set of field names and values into a database table
        /// </summary>
        public static void FieldsToDatabase( SQLiteDatabase db, string table, Dictionary<string, string> data )
        {
            try
            {
                // If we actually had data, and we have all the bits and pieces we need, add the entry to the db
                if (data.Count < 1)
                    return;

                // Do the actual work.
                int id = -1;                
                // InsertRow signals success with an empty string; it is called up to five times
                // and the loop stops at the first success, while five failures leave no row and
                // report nothing. The new row id is not used.
                int tries = 5;
                for ( int i = 1; i <= tries; i++ )
                {
					string r = db.InsertRow(table, data, ref id);
					if ( r == "" )
						break;
                }
            }
            catch (Exception )
            {
            }
        }

        /// <summary>
        /// Puts a string value into the database.
        /// </summary>
        public static void StringToDatabase( SQLiteDatabase db, string table, string fieldName, string fieldValue, string parentIdName, int parentId )
        {            
            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                // A null or empty field name writes nothing; otherwise the row holds that one
                // field plus, when parentIdName is not empty, the parent id as text.
                if (string.IsNullOrEmpty(fieldName))
                    return;

                data.Add(fieldName, fieldValue);
                if (parentIdName != "")
                    data.Add(parentIdName, parentId + "");

                FieldsToDatabase( db, table, data );
            }
            catch (Exception )
            {
            }
        }

        /// <summary>
        /// The "s" format gives the culture-independent pattern yyyy-MM-ddTHH:mm:ss, with no
        /// fractional seconds and no time zone.
        /// </summary>
        public static string SQLiteDateTime( DateTime datetime )
        {
            return datetime.ToString( "s" );        
        }

        // Reflection helpers

        // Called when we need some simple overhead, such as basic list storage formats
        public static Dictionary<string, string> ObjectToDictionary(object e)
        {
            return ObjectToDictionary(e, null);
        }

        public static Dictionary<string, string> ObjectToDictionary(object e, List<string> exlcudeList)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            // Always returns a new dictionary, empty rather than null when the object is null or
            // has no fields of a handled type.
            ObjectToExistingDictionary(e, data, exlcudeList);
            return data;
        }

        /// <summary>
        /// Returns the passed in string with its first character in lower case.
        /// </summary>
        public static string LowercaseFirst( string s )
        {
            // Check for empty string.
            if ( string.IsNullOrEmpty(s) )
            {
                return string.Empty;
            }
            // Return char and concat substring.
            return char.ToLower(s[0]) + s.Substring(1);
        }

        /// <summary>
        /// Adds one entry per instance field, public or not, whose type is String, Int32, Int64 or
        /// Boolean; lists, dictionaries and other types are skipped, so for example
        /// SqlPrinter.alerts is never written.
        /// </summary>
        public static void ObjectToExistingDictionary(object e, Dictionary<string, string> data, List<string> exlcudeList)
        {
            try
            {
                // Again, we need to tell the database how to refer to each item so this is impossible to make general. Use reflection to get our 
                // field names, then convert the first letter to lower case. If we have a field that has an underscore for the name, remove that.
                // Convert each first letter to lower case
                FieldInfo[] fields = e.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

                foreach (FieldInfo f in fields)
                {
                    if (f.FieldType.Name == "String" || f.FieldType.Name == "Integer"
                         || f.FieldType.Name == "Int32" || f.FieldType.Name == "Int64" || f.FieldType.Name == "Boolean") // no structures
                    {
                        // Convert names to db compatible names.
                        string name = f.Name.Replace("_", "");
                        // Names lose every underscore before the first letter is lowered, e.g. a
                        // field Os_Name becomes osName and _count becomes count.
                        name = LowercaseFirst(name);

                        // The lowercased column name is looked up in the list, so only lowercase
                        // entries in the list can ever match.
                        if (exlcudeList != null
                            && exlcudeList.Contains(name.ToLower()))
                        {
                            continue;
                        }

                        // Ignore null values
                        object val = f.GetValue(e);
                        // Values become text through ToString, so Boolean fields are stored as
                        // True or False, which GetBoolFromDataRow reads back ignoring case. A key
                        // already in the dictionary makes Add throw, and the catch then skips all
                        // remaining fields.
                        if (val != null)
                            data.Add(name, val.ToString());
                    }
                }
            }
            catch (Exception )
            {
            }
        }

        /// <summary>
        /// Inserts a space before every uppercase letter except the first character, e.g.
        /// NetworkShareName becomes Network Share Name and OSName becomes O S Name.
        /// </summary>
        public static string SplitStringOnUppercase(string s)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in s)
            {
                if ( char.IsUpper( c ) && sb.Length > 0 )
                    sb.Append(' ');
                sb.Append(c);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Null or empty input gives an empty string; otherwise only the first character is raised,
        /// e.g. computer becomes Computer.
        /// </summary>
        public static string UppercaseFirst(string s)
        {
            // Check for empty string.
            if ( string.IsNullOrEmpty(s) )
            {
                return string.Empty;
            }
            // Return char and concat substring.
            return char.ToUpper(s[0]) + s.Substring(1);
        }
    }
}
