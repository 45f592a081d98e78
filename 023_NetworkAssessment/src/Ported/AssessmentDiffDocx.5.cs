/*
 * Builds the change tables of an assessment comparison report by writing Exchange servers,
 * printers, time servers, SQL Server instances and network shares into a Word document. Each table
 * method follows one sequence: create a bordered table, add a localized header row, set margins,
 * header repeat and header colour, then append rows by diff status. Deleted rows come first, then
 * Added rows, then Changed pairs, with each new row followed by its old counterpart. A local
 * addedRow flag records whether any change row was written. If none was, a no-change row is added;
 * otherwise column 0 is painted yellow. The finished table is then appended to the document body.
 */
using System.Text;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using Color = System.Drawing.Color;
using Table = Independentsoft.Office.Word.Tables.Table;

namespace NetworkAssessment.Ported
{
    public partial class AssessmentDiffDocx
    {
        /// <summary>
        /// Writes the Exchange server diff table. It reads each server's DiffStatus, which must
        /// already be set on the entries in both domains, and puts the server's Version into the
        /// third column ("Server Type"). newData and oldData are not read here.
        /// </summary>
        public static void AddExchangeServersTable(WordDocument assessmentDoc, Domain newDomain, NetworkAssessmentModel newData, Domain oldDomain, NetworkAssessmentModel oldData)
                {
            //Exchange Servers Table
            Table table = new Table(StandardBorderStyle.SINGLE_THICK_LARGE_GAP);
            // Width values handed to OfficeApiUtil.AddRowToTable for every row of this table,
            // including the header and all change rows.
            int[] widthsc = new int[] { 20, 40, 40, 40 };
            
            // The returned header row is kept so it can be passed to AddTableHeadingRowRepeat. The
            // header uses one alignment for every cell, while the data rows below pass an
            // alignment per cell.
            var headerRow = OfficeApiUtil.AddRowToTable(table, 
                new[] {IL8NHelper._getstring(category, "S58", "Change Status"), IL8NHelper._getstring(category, "S59", "Computer Name"), IL8NHelper._getstring(category, "S77", "Server Type") }, 
                HorizontalAlignmentType.CENTER, _defaultFontName, 22, false, false, widthsc);
            // Cell margins are given in twentieths of a point, so 50 gives 2.5 points of padding
            // on each side.
            table.CellLeftMargin = new Width(TableWidthUnit.TWENTIETH, 50);
           
                table.CellRightMargin = new Width(TableWidthUnit.TWENTIETH, 50);
            AddTableHeadingRowRepeat(headerRow);

            // Colours row 0, which is the header because it is the first row added to the table.
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            table.Width = new Width(TableWidthUnit.PERCENTAGE, 100);


            // Set by any of the three loops whenever it writes a row, and later used to choose
            // between the no-change row and the yellow status column.
            bool addedRow = false;
            // Deleted entries are read from the old domain's list, Added and Changed ones from the
            // new domain's list, so each kind of row shows the data from the side where it was
            // recorded.
            for (int i = 0; i < oldDomain.ExchangeServers.Count; i++)
                    {

                ExchangeServer o = oldDomain.ExchangeServers[i];
                    if (o.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                    {
                      OfficeApiUtil.AddRowToTable(table, 
                        new[] { IL8NHelper._getstring(category, "S47", "Deleted"), o.Name, o.Version }, 
                        new[] { HorizontalAlignmentType.LEFT, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER }, _defaultFontName, 22, false, false, widthsc);
                  
                            addedRow = true;
                        }

                    }
            // Added rows are written only after all Deleted rows, so the table groups rows by
            // status rather than by server order.
            for (int i = 0; i < newDomain.ExchangeServers.Count; i++)
            {
                ExchangeServer o = newDomain.ExchangeServers[i];
                if (o.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    OfficeApiUtil.AddRowToTable(table, 
                        new[] {IL8NHelper._getstring(category, "S48", "Added"), o.Name, o.Version }, 
                        new[] { HorizontalAlignmentType.LEFT, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER }, 
                        _defaultFontName, 22, false, false, widthsc);
                        addedRow = true;
                }
            }
            // A second pass over the same list keeps Changed pairs after all Added rows.
            for (int i = 0; i < newDomain.ExchangeServers.Count; i++)
            {
                ExchangeServer o = newDomain.ExchangeServers[i];
                if (o.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    // The old counterpart is located with List.IndexOf, which matches by the
                    // element type's equality rather than by position. A Changed entry therefore
                    // needs an equal entry in the old list for this lookup to yield a valid index.
                    ExchangeServer oldExServer = oldDomain.ExchangeServers[oldDomain.ExchangeServers.IndexOf(o)];

                    OfficeApiUtil.AddRowToTable(table, 
                        new[] { IL8NHelper._getstring(category, "S49", "Changed-New"), o.Name, o.Version },
                        new[] { HorizontalAlignmentType.LEFT, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER }, 
                        _defaultFontName, 22, false, false, widthsc);

                    OfficeApiUtil.AddRowToTable(table, 
                    new[] { IL8NHelper._getstring(category, "S50", "Changed-Old"), oldExServer.Name, oldExServer.Version },
                    new[] { HorizontalAlignmentType.LEFT, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER }, 
                        _defaultFontName, 22, false, false, widthsc);
                 
                        addedRow = true;
                }
                    
            }
            // When no server was deleted, added or changed, the table still gets a single
            // no-change row instead of being left with only a header.
            if (!addedRow)
            {
                AddNoChangeRow(table, 3);
                
            }
            
            else
            {
                // Column 0 holds the status labels, so yellow marks them. The header colour is
                // applied again afterwards so that the header row ends with its header colour even
                // where the column call also painted its first cell.
                OfficeApiUtil.SetColumnColor(table, 0, Color.Yellow);
                OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            }

            assessmentDoc.Body.Add(table);
       
        }

        /// <summary>
        /// Writes the printer diff table with five columns: status, name, server, location and
        /// comment. It follows the same Deleted, Added, Changed order as the Exchange table.
        /// newData and oldData are not read.
        /// </summary>
        public static void AddPrintersTable(WordDocument assessmentDoc, Domain newDomain,
            NetworkAssessmentModel newData, Domain oldDomain, NetworkAssessmentModel oldData)
        {
            //Printers Table
            Table table = new Table(StandardBorderStyle.SINGLE_THICK_LARGE_GAP);
            // Five equal widths of 20 each, for a total of 100.
            int[] widthsc = new int[] { 20, 20, 20, 20, 20 };
      
            Row headerRow = OfficeApiUtil.AddRowToTable(table, 
                new[] { IL8NHelper._getstring(category, "S58", "Change Status"), IL8NHelper._getstring(category, "S78", "Printer Name"), IL8NHelper._getstring(category, "S79", "Printer Server"), IL8NHelper._getstring(category, "S80", "Location"), IL8NHelper._getstring(category, "S81", "Comment") }, 
                    HorizontalAlignmentType.CENTER, _defaultFontName, 22, false, false, widthsc);
            table.CellLeftMargin = new Width(TableWidthUnit.TWENTIETH, 50);
            table.CellRightMargin = new Width(TableWidthUnit.TWENTIETH, 50);
            AddTableHeadingRowRepeat(headerRow);

            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            table.Width = new Width(TableWidthUnit.PERCENTAGE, 100);


            bool addedRow = false;
            // Only printers flagged Deleted in the old domain's list produce rows here.
            for (int i = 0; i < oldDomain.Printers.Count; i++)
            {

                Printer p = oldDomain.Printers[i];
                if (p.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    OfficeApiUtil.AddRowToTable(table, 
                        new[] { IL8NHelper._getstring(category, "S47", "Deleted"), p.Name, p.Server, p.Location, p.Comment }, 
                        new[] { HorizontalAlignmentType.LEFT, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER }, 
                        _defaultFontName, 22, false, false, widthsc);
                  
                    addedRow = true;
                }

            }
            for (int i = 0; i < newDomain.Printers.Count; i++)
            {
                Printer p = newDomain.Printers[i];
                if (p.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    OfficeApiUtil.AddRowToTable(table, 
                        new[] { IL8NHelper._getstring(category, "S48", "Added"), p.Name, p.Server, p.Location, p.Comment },
                        new[] { HorizontalAlignmentType.LEFT, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER }, 
                        _defaultFontName, 22, false, false, widthsc);
                   
                    addedRow = true;
                }
            }
            // Each Changed printer produces two rows, the new values labelled Changed-New followed
            // by the old values labelled Changed-Old.
            for (int i = 0; i < newDomain.Printers.Count; i++)
            {
                Printer p = newDomain.Printers[i];
                if (p.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    // Uses the same equality-based IndexOf lookup as the Exchange table, so a
                    // changed printer must compare equal to an entry in oldDomain.Printers.
                    Printer oldPrinter = oldDomain.Printers[oldDomain.Printers.IndexOf(p)];
                    OfficeApiUtil.AddRowToTable(table,
                        new[] { IL8NHelper._getstring(category, "S49", "Changed-New"), p.Name, p.Server, p.Location, p.Comment },
                        new[] { HorizontalAlignmentType.LEFT, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER }, 
                        _defaultFontName, 22, false, false, widthsc);

                    OfficeApiUtil.AddRowToTable(table, 
                        new[] { IL8NHelper._getstring(category, "S50", "Changed-Old"), oldPrinter.Name, oldPrinter.Server, oldPrinter.Location, oldPrinter.Comment },
                        new[] { HorizontalAlignmentType.LEFT, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER }, 
                        _defaultFontName, 22, false, false, widthsc);
              
                    addedRow = true;
                }

            }
            if (!addedRow)
            {
                AddNoChangeRow(table, 5);
            }
            else
            {
                OfficeApiUtil.SetColumnColor(table, 0, Color.Yellow);
                OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            }
            assessmentDoc.Body.Add(table);
        }

        /// <summary>
        /// Writes the time server diff table with three columns: status, name and IP address. It
        /// uses the same three ordered passes and the same no-change fallback as the other tables.
        /// </summary>
        public static void AddTimeServersTable(WordDocument assessmentDoc, Domain newDomain, NetworkAssessmentModel newData, Domain oldDomain, NetworkAssessmentModel oldData)
           {

            //Time Servers Table
            Table table = new Table(StandardBorderStyle.SINGLE_THICK_LARGE_GAP);
            // The three widths are 33, 34 and 33, which sum to 100.
            int[] widthsc = new int[] { 33, 34, 33 };

       
            Row headerRow = OfficeApiUtil.AddRowToTable(table, 
                new[] { IL8NHelper._getstring(category, "S58", "Change Status"), IL8NHelper._getstring(category, "S82", "Time Server Name"), IL8NHelper._getstring(category, "S83", "IP Address") }, 
                HorizontalAlignmentType.CENTER, _defaultFontName, 22, false, false, widthsc);
            table.CellLeftMargin = new Width(TableWidthUnit.TWENTIETH, 50);
            table.CellRightMargin = new Width(TableWidthUnit.TWENTIETH, 50);
            AddTableHeadingRowRepeat(headerRow);

            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            table.Width = new Width(TableWidthUnit.PERCENTAGE, 100);


            bool addedRow = false;
            for (int i = 0; i < oldDomain.TimeServers.Count; i++)
            {

                TimeServer o = oldDomain.TimeServers[i];
                if (o.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    OfficeApiUtil.AddRowToTable(table, 
                        new[] { IL8NHelper._getstring(category, "S47", "Deleted"), o.Name, o.Ipaddress }, 
                        new[] { HorizontalAlignmentType.LEFT, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER }, 
                        _defaultFontName, 22, false, false, widthsc);
                  
                    addedRow = true;
                }

            }
            for (int i = 0; i < newDomain.TimeServers.Count; i++)
            {
                TimeServer o = newDomain.TimeServers[i];
                if (o.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    OfficeApiUtil.AddRowToTable(table, 
                        new[] { IL8NHelper._getstring(category, "S48", "Added"), o.Name, o.Ipaddress }, 
                        new[] { HorizontalAlignmentType.LEFT, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER }, 
                        _defaultFontName, 22, false, false, widthsc);
                  
                    addedRow = true;
                }
            }
            for (int i = 0; i < newDomain.TimeServers.Count; i++)
            {
                TimeServer o = newDomain.TimeServers[i];
                if (o.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    // Finds the old time server by equality through IndexOf, so the old row may
                    // show a different Name or Ipaddress than the new row even though both entries
                    // compare equal.
                    TimeServer oldTimeServer = oldDomain.TimeServers[oldDomain.TimeServers.IndexOf(o)];
                    OfficeApiUtil.AddRowToTable(table, 
                        new[] { IL8NHelper._getstring(category, "S49", "Changed-New"), o.Name, o.Ipaddress }, 
                        new[] { HorizontalAlignmentType.LEFT, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER }, 
                        _defaultFontName, 22, false, false, widthsc);
                    
                    OfficeApiUtil.AddRowToTable(table,
                        new[] { IL8NHelper._getstring(category, "S50", "Changed-Old"), oldTimeServer.Name, oldTimeServer.Ipaddress }, 
                        new[] { HorizontalAlignmentType.LEFT, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER }, 
                        _defaultFontName, 22, false, false, widthsc);
                    addedRow = true;
                }

            }



            // The no-change row is given 3 here, matching this table's three header columns.
            if (!addedRow)
            {
                AddNoChangeRow(table, 3);
            }
            else
            {
                OfficeApiUtil.SetColumnColor(table, 0, Color.Yellow);
                OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            }
            assessmentDoc.Body.Add(table);
        }

        /// <summary>
        /// Writes the SQL Server diff table. Unlike the other tables, the entries come from the
        /// model-level SqlServers lists. Each entry's Server value is resolved to a Computer
        /// through the matching domain, and the first data column shows that computer's Name. This
        /// table does not set a percentage width.
        /// </summary>
        public static void AddSqlServersTable(WordDocument assessmentDoc, 
            Domain newDomain, NetworkAssessmentModel newData, Domain oldDomain, NetworkAssessmentModel oldData)
  {
            Table table = new Table(StandardBorderStyle.SINGLE_THICK_LARGE_GAP);
            int[] widthsc = new int[] { 16, 17, 16, 16, 16, 16 };
        
            // The "# " prefix is joined to the localized text in code, so it appears in every
            // language.
            Row headerRow = OfficeApiUtil.AddRowToTable(table, 
                new[] { IL8NHelper._getstring(category, "S58", "Change Status"), IL8NHelper._getstring(category, "S59", "Computer Name"), IL8NHelper._getstring(category, "S84", "Instance"), IL8NHelper._getstring(category, "S72", "Version"), "# " + IL8NHelper._getstring(category, "S85", "of Databases"), IL8NHelper._getstring(category, "S86", "Active SQL Agent Jobs?") }, 
                HorizontalAlignmentType.CENTER, _defaultFontName, 22, false, false, widthsc);
            table.CellLeftMargin = new Width(TableWidthUnit.TWENTIETH, 50);
            table.CellRightMargin = new Width(TableWidthUnit.TWENTIETH, 50);
            AddTableHeadingRowRepeat(headerRow);

            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);


            bool addedRow = false;
            for (int i = 0; i < oldData.SqlServers.Count; i++)
            {
                SqlServer old = oldData.SqlServers[i];
                if (old.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    // Deleted instances are resolved against the old domain because that is where
                    // their host was recorded. If no computer matches the hostname, the instance
                    // is skipped without a row and without setting addedRow.
                    Computer newc = oldDomain.GetComputerByHostname(old.Server);
                    if (newc == null)
                    {
                        continue;
                    }
       
                    OfficeApiUtil.AddRowToTable(table, 
                        new[] { IL8NHelper._getstring(category, "S47", "Deleted"), newc.Name, old.Instance, old.Version, old.DatabaseCount, old.EnabledJobsCount }, 
                        new[] { HorizontalAlignmentType.LEFT, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER }, 
                        _defaultFontName, 22, false, false, widthsc);
                   
                    addedRow = true;
                }

            }
            for (int i = 0; i < newData.SqlServers.Count; i++)
            {
                SqlServer newd = newData.SqlServers[i];
                if (newd.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    // Added instances are resolved against the new domain. When the host is not
                    // found, the entry is skipped in the same way.
                    Computer nwc = newDomain.GetComputerByHostname(newd.Server);
                    if (nwc == null)
                    {
                        continue;
                    }
                  
                    OfficeApiUtil.AddRowToTable(table, 
                        new[] { IL8NHelper._getstring(category, "S48", "Added"), nwc.Name, newd.Instance, newd.Version, newd.DatabaseCount, newd.EnabledJobsCount },
                        new[] { HorizontalAlignmentType.LEFT, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER }, 
                        _defaultFontName, 22, false, false, widthsc);
                   
                    addedRow = true;
                }

            }
            // A Changed instance needs a host in the new domain for its new row and a host in the
            // old domain for its old row. The two lookups are made separately.
            for (int i = 0; i < newData.SqlServers.Count; i++)
            {
                SqlServer newd = newData.SqlServers[i];
                if (newd.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    // If the new host is missing, neither row is written for this entry.
                    Computer newc = newDomain.GetComputerByHostname(newd.Server);
                    if (newc == null)
                    {
                        continue;
                    }
                  
                    OfficeApiUtil.AddRowToTable(table, 
                        new[] { IL8NHelper._getstring(category, "S49", "Changed-New"), newc.Name, newd.Instance, newd.Version, newd.DatabaseCount, newd.EnabledJobsCount }, 
                        new[] { HorizontalAlignmentType.LEFT, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER }, 
                        _defaultFontName, 22, false, false, widthsc);

                    // Finds the old instance by equality through IndexOf on oldData.SqlServers,
                    // then resolves its own Server value in the old domain rather than reusing the
                    // new host.
                    SqlServer oldSQLServer = oldData.SqlServers[oldData.SqlServers.IndexOf(newd)];
                    Computer oldc = oldDomain.GetComputerByHostname(oldSQLServer.Server);
                    // The Changed-New row has already been added when this check runs. If the old
                    // host is missing, the table keeps that single new row, and addedRow is not
                    // set by this entry.
                    if (oldc == null)
                    {
                        continue;
                    }
                    OfficeApiUtil.AddRowToTable(table,
                        new[] { IL8NHelper._getstring(category, "S50", "Changed-Old"), oldc.Name, oldSQLServer.Instance, oldSQLServer.Version, oldSQLServer.DatabaseCount, oldSQLServer.EnabledJobsCount },
                        new[] { HorizontalAlignmentType.LEFT, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER, HorizontalAlignmentType.CENTER }, 
                        _defaultFontName, 22, false, false, widthsc);
                  
                    addedRow = true;
                }

            }

            if (!addedRow)
            {
                AddNoChangeRow(table, 6);
            }
            else
            {
                OfficeApiUtil.SetColumnColor(table, 0, Color.Yellow);
                OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            }
            assessmentDoc.Body.Add(table);
        }

        /// <summary>
        /// Writes one row per computer in the new domain that has added or changed shares. Column 1
        /// holds the host name, and column 2 holds one paragraph per affected share. Deleted shares
        /// are not listed. Only the two domains are taken as input.
        /// </summary>
        public static void AddNetworkSharesTable(WordDocument assessmentDoc, Domain newDomain, Domain oldDomain)
   {

            Table table = new Table(StandardBorderStyle.SINGLE_THICK_LARGE_GAP);
            int[] widthsc = new int[] { 50, 50 };
        
            Row headerRow = OfficeApiUtil.AddRowToTable(table, 
                new[] { IL8NHelper._getstring(category, "S87", "Hosted By"), IL8NHelper._getstring(category, "S88", "Share UNC") }, 
                HorizontalAlignmentType.CENTER, _defaultFontName, 22, false, false, widthsc);
            table.CellLeftMargin = new Width(TableWidthUnit.TWENTIETH, 50);
            table.CellRightMargin = new Width(TableWidthUnit.TWENTIETH, 50);
            AddTableHeadingRowRepeat(headerRow);

            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            table.Width = new Width(TableWidthUnit.PERCENTAGE, 100);

            bool addedRow = false;
            // Rows are built by hand instead of through AddRowToTable, so one cell can hold
            // several share paragraphs.
            for (int i = 0; i < newDomain.Computers.Count; i++)
            {
                Computer c = newDomain.Computers[i];
                // tCell collects the share paragraphs and tCell2 holds the computer name. They are
                // added to the row in the order tCell2, then tCell, to match the header order.
                Row tRow = new Row();
                Cell tCell = new Cell();
                Cell tCell2 = new Cell();
                // Share paragraphs and the name paragraph use size 20, while the header row uses
                // 22.
                tCell2.Add(OfficeApiUtil.CreateParagraph(c.Name, HorizontalAlignmentType.CENTER, _defaultFontName, 20, false, false));
                StringBuilder sb = new StringBuilder();
                // Added shares are listed before Changed ones within each computer's cell.
                foreach (Share s in c.Shares)
                {
                    if (s.DiffStatus == Diffable.DiffStatusOptions.Added)
                    {
                        tCell.Add(OfficeApiUtil.CreateParagraph(s.Name + " (" + IL8NHelper._getstring(category, "S48", "Added") + ")", HorizontalAlignmentType.CENTER, _defaultFontName, 20, false, false));
                        sb.Append(s.Name);
                    }
                }
                // Changed shares are handled in a second pass, so that within a cell all Added
                // entries come before all Changed pairs.
                foreach (Share s in c.Shares)
                {
                    // Changed shares are reported only when the computer has an equal entry in the
                    // old domain. Otherwise its changes are passed over silently.
                    if (oldDomain.Computers.IndexOf(c) >= 0)
                    {
                        Computer oldc = oldDomain.Computers[oldDomain.Computers.IndexOf(c)];
                        if (s.DiffStatus == Diffable.DiffStatusOptions.Changed)
                        {
                            // The old share is found by equality in the old computer's Shares
                            // list. For example, a share flagged Changed gives two paragraphs,
                            // "name (Changed-New)" followed by "oldname (Changed-Old)".
                            Share oldShare = oldc.Shares[oldc.Shares.IndexOf(s)];
                            tCell.Add(OfficeApiUtil.CreateParagraph(s.Name + " (" + IL8NHelper._getstring(category, "S49", "Changed-New") + ")", HorizontalAlignmentType.CENTER, _defaultFontName, 20, false, false));
                            tCell.Add(OfficeApiUtil.CreateParagraph(oldShare.Name + " (" + IL8NHelper._getstring(category, "S50", "Changed-Old") + ")", HorizontalAlignmentType.CENTER, _defaultFontName, 20, false, false));
                            sb.Append(s.Name);
                        }
                    }
                }
                // sb only tracks whether any share name was appended. If the appended names are
                // all empty or whitespace, the computer is skipped even though paragraphs were
                // already put into tCell.
                if (sb.ToString().Trim().Length == 0)
                {
                    continue;
                }
                addedRow = true;
                // Cells are attached only after the skip check, so computers without listed
                // changes leave no empty rows behind.
                tRow.Add(tCell2);
                tRow.Add(tCell);
                table.Add(tRow);
            }
            // The fallback passes the same count argument, 5, as the printers table does.
            if (!addedRow)
            {
                AddNoChangeRow(table, 5);
            }
            else
            {
                OfficeApiUtil.SetColumnColor(table, 0, Color.Yellow);
                OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            }
            // Every method appends its table to the body only at the end, so tables appear in the
            // order in which these methods are called.
            assessmentDoc.Body.Add(table);
        }

    }
}
