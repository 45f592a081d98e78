/*
 * Builds per-computer security report-card grades for one assessment snapshot and defines the
 * small containers used around that work. ClientProgressAssessment stores the network scan,
 * security data set, WiFi scans and OpenVAS builder, and copies each one's run or newest-scan date
 * when that source is present. Its grading method walks every domain and every included computer,
 * and sends each computer through a fixed series of category graders that write into one shared
 * grade dictionary. It then pairs each fully graded computer with its domain. ApplicationData is a
 * separate helper that tracks, per application name and version, which computers installed,
 * removed or updated it, with linear lookups over a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.SQLite;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;

namespace NetworkAssessment.Reports.ClientProgressReports
{
    /// <summary>
    /// One application identified by name plus decimal version; the three lists collect the
    /// computer identifiers seen in each change category.
    /// </summary>
    public class ApplicationData
    {
        public string Name { get; set; }
        public decimal Version { get; set; }
        public List<string> InstalledComputers = new List<string>();
        public List<string> RemovedComputers = new List<string>();
        public List<string> UpdatedComputers = new List<string>();

        public ApplicationData(string name, decimal version)
        {
            Name = name;
            Version = version;
        }

        /// <summary>
        /// Builds the display label used for name-plus-version rows. For example, ("Foo", "2.1")
        /// gives "Foo    VERSION: 2.1", while a null or empty version gives just "Foo". The version
        /// arrives here as text, unlike the decimal Version property.
        /// </summary>
        public static string GetNameVersionString(string name, string version)
        {
            if (string.IsNullOrEmpty(version))
            {
                return name;
            }
            else
            {
                return name + "    VERSION: " + version;
            }
        }

        /// <summary>
        /// Linear search that returns the first entry whose name matches exactly (ordinal,
        /// case-sensitive string equality) and whose version is numerically equal. Decimal equality
        /// ignores scale, so a stored 1.0 matches a requested 1.00. It returns null when nothing
        /// matches or the list is empty, and a null list throws.
        /// </summary>
        public static ApplicationData GetApplicationData(
            List<ApplicationData> list,
            string name,
            decimal version
        )
        {
            foreach (var data in list)
            {
                if (data.Name.Equals(name) && data.Version.Equals(version))
                {
                    return data;
                }
            }

            return null;
        }

        /// <summary>
        /// Presence check built on GetApplicationData, so it has the same exact-name and
        /// numeric-version matching.
        /// </summary>
        public static Boolean HasApplicationData(
            List<ApplicationData> list,
            string name,
            decimal version
        )
        {
            return GetApplicationData(list, name, version) != null;
        }

        /// <summary>
        /// Matches on name alone and returns the first entry in list order, whatever its version.
        /// With several versions of one application in the list, the earliest added one wins.
        /// </summary>
        public static ApplicationData GetApplicationDataByNameOnly(
            List<ApplicationData> list,
            string name
        )
        {
            foreach (var data in list)
            {
                if (data.Name.Equals(name))
                {
                    return data;
                }
            }

            return null;
        }

        public static Boolean HasApplicationDataByNameOnly(
            List<ApplicationData> list,
            string name
        )
        {
            return GetApplicationDataByNameOnly(list, name) != null;
        }
    }
    
    /// <summary>
    /// Pairs a graded computer with the domain it was reported under, which may be the synthetic
    /// "No Domain" entry with id -1.
    /// </summary>
    public class ClientProgressDomainComputer
    {
        public SqlDomain ClientProgressDomain = null;
        public Computer ClientProgressComputer = null;

        public ClientProgressDomainComputer(
            SqlDomain dom,
            Computer com
        )
        {
            ClientProgressDomain = dom;
            ClientProgressComputer = com;
        }
    }

    /// <summary>
    /// Snapshot of one assessment's data sources. The grading method reads them but does not change
    /// them.
    /// </summary>
    public class ClientProgressAssessment
    {
        public AssessmentData CurrentNetworkScanData = null;
        public SecurityAssessment CurrentSecurityDataSet = null;
        public List<WifiScan> CurrentWiFiScans = null;
        public OpenVasBuilder CurrentOpenVasBuilder = null;

        /// <summary>
        /// Each date stays DateTime.MinValue when its source was passed as null, so callers can
        /// tell a missing source from a real date. AssessmentDateCreated is not set by the
        /// constructor.
        /// </summary>
        public DateTime CurrentNetworkScanDataRunDate = DateTime.MinValue;
        public DateTime AssessmentDateCreated = DateTime.MinValue;
        public DateTime CurrentSecurityDataSetRunDate = DateTime.MinValue;
        public DateTime CurrentOpenVasBuilderNewestScanDate = DateTime.MinValue;

        List<String> IssueCodeIdsOfExceptionsChecked = new List<String>();

        public NANetworkDetectiveArchivedProjectRow ArchivedProjectRow = null;

        public ClientProgressAssessment(
            AssessmentData CurrentNetworkScanData,
            SecurityAssessment CurrentSecurityDataSet,
            List<WifiScan> CurrentWiFiScans,
            OpenVasBuilder CurrentOpenVasBuilder
        )
        {
            this.CurrentNetworkScanData = CurrentNetworkScanData;
            this.CurrentSecurityDataSet = CurrentSecurityDataSet;
            this.CurrentWiFiScans = CurrentWiFiScans;
            this.CurrentOpenVasBuilder = CurrentOpenVasBuilder;

            // The dates are copied once at construction, so later changes to the source objects
            // are not reflected in these fields.
            if (CurrentNetworkScanData != null)
            {
                CurrentNetworkScanDataRunDate = CurrentNetworkScanData.runDate;
            }

            if (
                CurrentSecurityDataSet != null
            )
            {
                CurrentSecurityDataSetRunDate = CurrentSecurityDataSet.RunDate;
            }

            if (CurrentOpenVasBuilder != null)
            {
                // GetNewestScanDate is called on the abstract builder, unlike the grading method,
                // which casts to OpenVas7Builder.
                CurrentOpenVasBuilderNewestScanDate = CurrentOpenVasBuilder.GetNewestScanDate();
            }
        }

        public List<ClientProgressDomainComputer> DomainComputersList = new List<ClientProgressDomainComputer>();

        /// <summary>
        /// Convenience overload with no report parameters and no exception survey, evaluated
        /// against the current UTC time.
        /// </summary>
        public List<ClientProgressDomainComputer> GetReportCardGradesForAllComputersDomainComputersList(string[] savedServices)
        {
            return GetReportCardGradesForAllComputersDomainComputersList(savedServices, null, null, DateTime.UtcNow);
        }

        /// <summary>
        /// Grades every includable computer in every domain and returns a new list of
        /// domain/computer pairs. The grades are also written onto each Computer object as a side
        /// effect. CurrentNetworkScanData must be non-null, because its domains and computers are
        /// read unconditionally. The savedServices array, report parameters and the supplied time
        /// are passed through to the category graders that take them.
        /// </summary>
        public List<ClientProgressDomainComputer> GetReportCardGradesForAllComputersDomainComputersList(
            string[] savedServices,
            Issue.ReportParameterCollection reportParameterCollection,
            Survey.Model.Survey exceptionSurvey,
            DateTime dateTimeUtcNow
        )
        {
            var domainComputersList = new List<ClientProgressDomainComputer>();

            AssessmentData assessment = CurrentNetworkScanData;

            // An empty array is the default, so the vulnerability grader still runs with no scans
            // when no OpenVAS builder was supplied.
            OpenVas7Scan[] currentScans = new OpenVas7Scan[0];
            if (CurrentOpenVasBuilder != null)
            {
                // The stored builder must actually be an OpenVas7Builder, otherwise this cast
                // throws before any grading starts.
                var currentOpenvas = (OpenVas7Builder)CurrentOpenVasBuilder;
                currentScans = currentOpenvas.GetScans().ToArray();
            }

            var securityDataSet = CurrentSecurityDataSet;

            // Holds the exception lists that the graders consult. They are only populated from the
            // survey when one is given; otherwise the graders receive them as freshly constructed.
            var variables = new Reports.Consolidated.ConsolidatedSecurityReportCardReport2.ConsolidatedSecurityReportCardReportVariables();

            if (exceptionSurvey != null)
            {
                Reports.Consolidated.ConsolidatedSecurityReportCardReport.
                    ListOfAccoutException(
                        exceptionSurvey,
                        variables
                    );
            }

            var domainList = new List<SqlDomain>();

            // Real domains come first, so their computers appear before the synthetic no-domain
            // group in the result.
            domainList.AddRange(assessment.domains);

            // Computers without a domain are counted under id -1. A placeholder domain with that
            // id is added only when at least one such computer exists, so an empty "No Domain"
            // group is never graded.
            if (assessment.GetComputerCountByDomain(-1) > 0)
            {
                var dom2 = new SqlDomain();
                dom2.id = -1;
                dom2.name = "No Domain";
                domainList.Add(dom2);
            }

            foreach (var dom in domainList)
            {
                // Computer lookup keyed by string, restricted to the current domain's id,
                // including -1 for the placeholder.
                var computersList = assessment.GetComputersWithAssetDetailData(dom.id);

                List<string> computersListKeys = computersList.Keys.ToList();

                List<Computer> comp_list_first = new List<Computer>();

                List<string> keysToRemove = new List<string>();

                // Each computer is loaded with base details only and tested against the scan's run
                // date. Keys that fail are collected first and removed in a second pass, which
                // leaves only included computers in the dictionary.
                foreach (var key in computersListKeys)
                {
                    var key_val = computersList[key];

                    var com3 = assessment.GetComputerDetails(key_val, AssessmentData.ComputerParts.Base);

                    if (com3.Include(assessment.runDate) == false)
                    {
                        keysToRemove.Add(key);
                    }
                }

                //remove the issue computers from this report
                foreach (var key in keysToRemove)
                {
                    var r = computersList.Remove(key);
                }


                // Domains with no remaining computers are skipped entirely and contribute nothing
                // to the result.
                if (computersList.Count > 0)
                {
                    // The sorted order returned here becomes the order of computers within this
                    // domain in the returned list.
                    comp_list_first =
                        Reports.Consolidated.ConsolidatedSecurityReportCardReport
                            .SortComputerList(
                                assessment,
                                computersList
                            );

                    foreach (var com in comp_list_first)
                    {
                        // Records on the computer which domain it is being reported under; this is
                        // set before grading, even for a computer whose grading later fails.
                        com.DomainClientProgressReport = dom;

                        // One dictionary per computer is passed by ref through every category
                        // grader, and OverallGradeString then combines whatever those graders put
                        // in it. A grader that is skipped or reordered therefore changes the
                        // overall grade.
                        Dictionary<int, string> grades = new Dictionary<int, string>();

                        // If any grader throws, the exception is swallowed and this computer is
                        // left out of the result. Grade fields already assigned on it before the
                        // failure stay set on the Computer object.
                        try
                        {
                            //Antivirus
                            var gradeAntivirus = Reports.Consolidated.ConsolidatedSecurityReportCardReport
                                .Antivirus(
                                    assessment,
                                    com,
                                    ref grades,
                                    variables.exceptionAntiVirus,
                                    variables.exceptionAntiVirusNotEnabled,
                                    variables.exceptionAntiVirusNotUpToDate,
                                    savedServices,
                                    reportParameterCollection
                                );
                            com.GradeAntivirus = gradeAntivirus;

                            //Antispyware
                            string gradeAntispyware = Reports.Consolidated.ConsolidatedSecurityReportCardReport
                                .Antispyware(
                                    assessment,
                                    com,
                                    ref grades,
                                    variables.exceptionAntiSpyware,
                                    variables.exceptionAntiSpywareNotEnabled,
                                    variables.exceptionAntiSpywareNotUpToDate,
                                    savedServices,
                                    reportParameterCollection
                                );
                            com.GradeAntispyware = gradeAntispyware;

                            //Local Firewall
                            string gradeLocalFirewall = Reports.Consolidated.ConsolidatedSecurityReportCardReport
                                .LocalFirewall(
                                    assessment,
                                    com,
                                    ref grades,
                                    variables.exceptionFirewall,
                                    savedServices
                                );
                            com.GradeLocalFirewall = gradeLocalFirewall;

                            //Missing Critical Patch
                            string gradeMissingCriticalPatches = Reports.Consolidated.ConsolidatedSecurityReportCardReport
                                .MissingCriticalPatch(
                                    assessment,
                                    com,
                                    ref grades,
                                    variables.exceptionFewSecurityPatches,
                                    variables.exceptionLotsSecurityPatches,
                                    reportParameterCollection
                                );
                            com.GradeMissingCriticalPatches = gradeMissingCriticalPatches;

                            //Insecure Listening Ports
                            string gradeInsecureListeningPorts = Reports.Consolidated.ConsolidatedSecurityReportCardReport
                                .InsecureListeningPorts(
                                    assessment,
                                    securityDataSet,
                                    com,
                                    ref grades,
                                    variables.exceptionListeningPort,
                                    variables,
                                    reportParameterCollection
                                );
                            com.GradeInsecureListeningPorts = gradeInsecureListeningPorts;

                            //Failed Logins
                            string gradeFailedLogins = Reports.Consolidated.ConsolidatedSecurityReportCardReport
                                .FailedLogins(
                                    assessment,
                                    com,
                                    ref grades
                                );
                            com.GradeFailedLogins = gradeFailedLogins;

                            //Network Vulnerabilities
                            string gradeNetworkVulnerabilities = Reports.Consolidated.ConsolidatedSecurityReportCardReport
                                .NetworkVulnerabilities(
                                    assessment,
                                    com,
                                    currentScans,
                                    ref grades
                                );
                            com.GradeNetworkVulnerabilities = gradeNetworkVulnerabilities;

                            //Screen Lock Timeout
                            string gradeScreenLockTimeout = Reports.Consolidated.ConsolidatedSecurityReportCardReport
                                .ScreenLockTimeout(
                                    securityDataSet,
                                    com,
                                    ref grades,
                                    variables.exceptionScreenLockoutOff,
                                    variables.exceptionScreenLockoutTooLong,
                                    variables.exceptionAccountLockoutOff,
                                    reportParameterCollection
                                );
                            com.GradeScreenLockTimeout = gradeScreenLockTimeout;

                            //System Aging
                            string gradeSystemAging = Reports.Consolidated.ConsolidatedSecurityReportCardReport
                                .SystemAging(
                                    assessment,
                                    com,
                                    ref grades
                                );
                            com.GradeSystemAging = gradeSystemAging;

                            //Support OS
                            string gradeSupportOs = Reports.Consolidated.ConsolidatedSecurityReportCardReport2
                                .SupportOS(
                                    assessment,
                                    com,
                                    ref grades,
                                    variables.exceptionOS,
                                    reportParameterCollection,
                                    dateTimeUtcNow
                                );
                            // SupportOS comes from the second report class and is the only grader
                            // given the supplied current time.
                            com.GradeSupportOs = gradeSupportOs;

                            //Overall Grade
                            string gradeOverall = Reports.Consolidated.ConsolidatedSecurityReportCardReport
                                .OverallGradeString(grades);

                            com.GradeOverall = gradeOverall;

                            // A computer is added only after all ten grades and the overall grade
                            // were computed without an exception.
                            domainComputersList.Add(new ClientProgressDomainComputer(dom, com));
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }

            // The result is ordered by domain (real domains, then the placeholder) and by the
            // sorted computer order within each domain.
            return domainComputersList;
        }
    }
}
