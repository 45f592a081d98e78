/*
 * Collects disk and mount-point capacity figures for a report and ranks them. GetDiskList reads
 * the disks, macOsMountPoints and linuxMountPoints tables joined to computers. It keeps only
 * computers that pass Include for the run date, and turns each row into a myDisk with whole-GB
 * free and used figures and whole-number percentages. The three SortDiskBy methods take that list,
 * rank it in descending order by one measure and keep the top ten. They return three parallel
 * arrays through ref parameters: a "computer (drive)" label, the ranked value, and a companion
 * value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using NetworkAssessment.SQLite.Data;
using System.Data;
using NetworkAssessment.Util;
using Independentsoft.Office.Word;

namespace NetworkAssessment.Reports.Util
{
    public class DiskUtil
    {
        /// <summary>
        /// Ranks by total capacity but returns used and available GB as the two value arrays. With
        /// totals of 1 to 12 GB, the descending list is 12 down to 3, and the loop keeps those ten.
        /// By default the final reversal returns them as 3 up to 12, largest last; passing
        /// reverseList true keeps the largest first. An empty input yields three empty arrays.
        /// </summary>
        public static void SortDiskByTotal(List<myDisk> diskList, ref string[] names, ref double[] vals1, ref double[] vals2, bool reverseList = false)
        {
            // OrderBy sorts in ascending order and is stable; the Reverse makes the order
            // descending, which also flips the order of disks with equal totals.
            List<myDisk> l = diskList.OrderBy(o => o.total).ToList();
            l.Reverse();


            List<string> names2 = new List<string>();
            List<double> vals12 = new List<double>();
            List<double> vals22 = new List<double>();

            // The outputs are nulled first, so if anything below throws, the caller is left with
            // nulls rather than its earlier arrays.
            names = null;
            vals1 = null;
            vals2 = null;

            var cnt = 0;
            foreach (myDisk i in l)
            {
                names2.Add( i.computer + " (" + i.drive + ")");
                vals12.Add(i.used);
                vals22.Add(i.avail);
                cnt = cnt + 1;

                // cnt is incremented before this test, so the break fires once the tenth disk has
                // been added.
                if (cnt > 9)
                {
                    break;
                }


            }

            // All three lists are reversed together so that index i still refers to the same disk
            // across names, vals1 and vals2.
            if (!reverseList)
            {
                names2.Reverse();
                vals12.Reverse();
                vals22.Reverse();
            }

            names = names2.ToArray();
            vals1 = vals12.ToArray();
            vals2 = vals22.ToArray();

        }

        /// <summary>
        /// Same top-ten shape as SortDiskByTotal, ranked by pctUsed, with pctUsed and pctFree as
        /// the values. Because GetDiskList sets pctUsed to 100 minus pctFree, each pair sums to
        /// 100.
        /// </summary>
        public static void SortDiskByPctUsed(List<myDisk> diskList, ref string[] names, ref double[] vals1, ref double[] vals2, bool reverseList = false)
        {
            List<myDisk> l = diskList.OrderBy(o => o.pctUsed).ToList();
            l.Reverse();

            List<string> names2 = new List<string>();
            List<double> vals12 = new List<double>();
            List<double> vals22 = new List<double>();

            names = null;
            vals1 = null;
            vals2 = null;

            diskList.Sort(sortPctUsed);
            var cnt = 0;
            foreach (myDisk i in l)
            {
                names2.Add(i.computer + " (" + i.drive + ")");
                vals12.Add(i.pctUsed);
                vals22.Add(i.pctFree);
                cnt = cnt + 1;

                if (cnt > 9)
                {
                    break;
                }


            }

            if (!reverseList)
            {
                names2.Reverse();
                vals12.Reverse();
                vals22.Reverse();
            }


            names = names2.ToArray();
            vals1 = vals12.ToArray();
            vals2 = vals22.ToArray();

        }


        /// <summary>
        /// Ranks by available GB, most free space first before the optional reversal. It returns
        /// avail then used as the values, the opposite pairing from SortDiskByTotal.
        /// </summary>
        public static void SortDiskByFreeSpace(List<myDisk> diskList, ref string[] names, ref double[] vals1, ref double[] vals2, bool reverseList = false)
        {
            List<myDisk> l = diskList.OrderBy(o => o.avail).ToList();
            l.Reverse();


            List<string> names2 = new List<string>();
            List<double> vals12 = new List<double>();
            List<double> vals22 = new List<double>();

            names = null;
            vals1 = null;
            vals2 = null;

            diskList.Sort(sortFreeSpace);
            var cnt = 0;
            foreach (myDisk i in l)
            {
                names2.Add(i.computer + " (" + i.drive + ")");
                vals12.Add(i.avail);
                vals22.Add(i.used);
                cnt = cnt + 1;

                if (cnt > 9)
                {
                    break;
                }


            }

            if (!reverseList)
            {
                names2.Reverse();
                vals12.Reverse();
                vals22.Reverse();
            }

            names = names2.ToArray();
            vals1 = vals12.ToArray();
            vals2 = vals22.ToArray();
            
        }

        /// <summary>
        /// Builds one unsorted list from three sources with identical handling. A row that throws
        /// anywhere in its try block, whether in the lookup or a conversion, is logged and skipped
        /// while the remaining rows continue.
        /// </summary>
        public static List<myDisk> GetDiskList(AssessmentData data)
        {
                List<myDisk> diskList = new List<myDisk>();

                DataTable dt = new DataTable();
                // The query also computes usedGB and availPct in SQL; only usedGB is read back,
                // and the percentage is recomputed below from availGB and totalGB.
                data.db.GetDataTable("select computers.id, computers.name, disks.drive, disks.totalGB, disks.availGB, (disks.totalGB-disks.availGB) as usedGB, (disks.availGB/disks.totalGB) as availPct from computers join disks on ( computers.id = disks.computerid)", ref dt);
                foreach (DataRow row in dt.Rows)
                {
                    try
                    {
                        int computerId = SQLiteDatabase.GetIntFromDataRow(row, "id");
                        // The lookup runs once per row, so a computer with several disks is looked
                        // up once per disk; Include decides from the run date whether it belongs
                        // in this report.
                        var computer = data.GetComputerDetails(computerId, AssessmentData.ComputerParts.Base);
                        if (!computer.Include(data.runDate))
                            continue;
                        string name = SQLiteDatabase.GetStringFromDataRow(row, "name");
                        string drive = SQLiteDatabase.GetStringFromDataRow(row, "drive");
                        double total = SQLiteDatabase.GetDoubleFromDataRow(row, "totalGB");
                        double avail = SQLiteDatabase.GetDoubleFromDataRow(row, "availGB");
                        double used = SQLiteDatabase.GetDoubleFromDataRow(row, "usedGB");
                        // Rounds the fraction to two places before scaling, so percentages come
                        // out as whole numbers. For example, 37 GB free of 120 gives 0.3083,
                        // rounded to 0.31, which is about 31 percent free and 69 percent used.
                        // Math.Round uses banker's rounding at exact midpoints.
                        double availPct = Math.Round(avail / total, 2) * 100.0;
                        double usedPct = 100.0 - availPct;

                        // Drops disks with no positive size. This check runs after the division,
                        // which on doubles gives infinity or NaN rather than throwing, so those
                        // values are discarded here.
                        if (total <= 0)
                            continue;

                        // myDisk is a struct assigned field by field, so the compiler requires
                        // every field to be set before Add; a new field must be assigned in all
                        // three loops.
                        myDisk disk;
                        disk.computer = name;
                        disk.drive = drive;
                        disk.total = total;
                        // Free and used space are rounded to whole GB, while total keeps its
                        // fraction and is what SortDiskByTotal ranks on.
                        disk.avail = Math.Round(avail, 0);
                        disk.used = Math.Round(used, 0);
                        disk.pctFree = availPct;
                        disk.pctUsed = usedPct;
                        diskList.Add(disk);
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error getting disk information: " + e);
                    }
                }

                DataTable dt1 = new DataTable();
                // macOS mount points use mountedOn as the drive label; otherwise the handling
                // matches the disks loop.
                data.db.GetDataTable("select computers.id, computers.name, macOsMountPoints.mountedOn, macOsMountPoints.totalGB, macOsMountPoints.availGB, (macOsMountPoints.totalGB-macOsMountPoints.availGB) as usedGB, (macOsMountPoints.availGB/macOsMountPoints.totalGB) as availPct from computers join macOsMountPoints on ( computers.id = macOsMountPoints.computerid)", ref dt1);
                foreach (DataRow row in dt1.Rows)
                {
                    try
                    {
                        int computerId = SQLiteDatabase.GetIntFromDataRow(row, "id");
                        var computer = data.GetComputerDetails(computerId, AssessmentData.ComputerParts.Base);
                        if (!computer.Include(data.runDate))
                            continue;

                        string name = SQLiteDatabase.GetStringFromDataRow(row, "name");
                        string drive = SQLiteDatabase.GetStringFromDataRow(row, "mountedOn");
                        double total = SQLiteDatabase.GetDoubleFromDataRow(row, "totalGB");
                        double avail = SQLiteDatabase.GetDoubleFromDataRow(row, "availGB");
                        double used = SQLiteDatabase.GetDoubleFromDataRow(row, "usedGB");
                        double availPct = Math.Round(avail / total, 2) * 100.0;
                        double usedPct = 100.0 - availPct;

                        if (total <= 0)
                            continue;

                        myDisk disk;
                        disk.computer = name;
                        disk.drive = drive;
                        disk.total = total;
                        disk.avail = Math.Round(avail, 0);
                        disk.used = Math.Round(used, 0);
                        disk.pctFree = availPct;
                        disk.pctUsed = usedPct;
                        diskList.Add(disk);
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error getting disk information: " + e);
                    }
                }

                DataTable dt2 = new DataTable();
                // Linux mount points are read from mountedOn and handled the same way as the macOS
                // loop.
                data.db.GetDataTable("select computers.id, computers.name, linuxMountPoints.mountedOn, linuxMountPoints.totalGB, linuxMountPoints.availGB, (linuxMountPoints.totalGB-linuxMountPoints.availGB) as usedGB, (linuxMountPoints.availGB/linuxMountPoints.totalGB) as availPct from computers join linuxMountPoints on ( computers.id = linuxMountPoints.computerid)", ref dt2);
                foreach (DataRow row in dt2.Rows)
                {
                    try
                    {
                        int computerId = SQLiteDatabase.GetIntFromDataRow(row, "id");
                        var computer = data.GetComputerDetails(computerId, AssessmentData.ComputerParts.Base);
                        if (!computer.Include(data.runDate))
                            continue;

                        string name = SQLiteDatabase.GetStringFromDataRow(row, "name");
                        string drive = SQLiteDatabase.GetStringFromDataRow(row, "mountedOn");
                        double total = SQLiteDatabase.GetDoubleFromDataRow(row, "totalGB");
                        double avail = SQLiteDatabase.GetDoubleFromDataRow(row, "availGB");
                        double used = SQLiteDatabase.GetDoubleFromDataRow(row, "usedGB");
                        double availPct = Math.Round(avail / total, 2) * 100.0;
                        double usedPct = 100.0 - availPct;

                        if (total <= 0)
                            continue;

                        myDisk disk;
                        disk.computer = name;
                        disk.drive = drive;
                        disk.total = total;
                        disk.avail = Math.Round(avail, 0);
                        disk.used = Math.Round(used, 0);
                        disk.pctFree = availPct;
                        disk.pctUsed = usedPct;
                        diskList.Add(disk);
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error getting disk information: " + e);
                    }
                }

                return diskList;
        }

        /// <summary>
        /// Value type for one disk or mount point. Copies are independent, so changing an element
        /// of a list requires reassigning it.
        /// </summary>
        public struct myDisk
        {
            public string computer;
            public string drive;
            public double avail;
            public double used;
            public double total;
            public double pctUsed;
            public double pctFree;
        }


        /// <summary>
        /// Each Comparison compares d2 to d1, giving descending order, largest first, when passed
        /// to List.Sort, which reorders the list in place.
        /// </summary>
        public static Comparison<myDisk> sortTotal = delegate (myDisk d1, myDisk d2)
        {
            return d2.total.CompareTo(d1.total);
        };
        public static Comparison<myDisk> sortPctUsed = delegate (myDisk d1, myDisk d2)
        {
            return d2.pctUsed.CompareTo(d1.pctUsed);
        };
        public static Comparison<myDisk> sortFreeSpace = delegate (myDisk d1, myDisk d2)
        {
            return d2.avail.CompareTo(d1.avail);
        };
    }

}
