/*
 * Pairs one InformTableRow with the answer given for it; Response starts as an empty string, not
 * null.
 */
using NetworkAssessment.Survey.Model;
using System;
using System.Windows.Forms;

namespace NetworkAssessment.Survey.Util
{
    public class RowResponse
    {
        public InformTableRow Row { get; set; }
        public string Response { get; set; }

        public RowResponse()
        {
            this.Response = String.Empty;
        }
    }
}
