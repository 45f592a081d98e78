/*
 * Builds a Word table cell holding a floating image with an optional grid of text laid over it.
 * Callers set the image and its size flags in the constructor, may call DefineTable to give column
 * widths and row definitions, and add text with AddText. SelfRender puts the image paragraph
 * first. Only when both definitions exist does it add a layout table with each text item at its
 * column and row. The two flags choose a small or large block in each direction.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;

namespace NetworkAssessment.Reports.Util.Infographics.Blocks
{
    public class DynamicTextImageBlock : IInfographicBlock
    {
        public Image MainImage;
        public int ImageWidth;
        public int ImageHeight;

        public bool RequiresTall;
        public bool RequiresWide;

        /// <summary>
        /// Text items build up in call order and are placed in that order.
        /// </summary>
        private List<TextItem> Text;
        private class TextItem
        {
            public string Text;
            public int C;
            public int R;
            public int FontSize;
            public string Font;
            public Color Color;
            public int RSpan;
            public int CSpan;
            public bool Bold;
            public bool Italic;
            public bool Underline;

        }
        /// <summary>
        /// Null until DefineTable is called. Both must be set for any text to appear; text added
        /// without them is kept but not rendered.
        /// </summary>
        private int[] columnDefs;
        private int[] rowDefs;

        public string GetBlockType()
        {
            return "DynamicTextImageBlock";
        }
        public BlockSize HorizontalSize()
        {
            return RequiresWide ? BlockSize.Large : BlockSize.Small;
        }

        public BlockSize VerticalSize()
        {
            return RequiresTall ? BlockSize.Large : BlockSize.Small;
        }
        public DynamicTextImageBlock(Image image, int docImageWidth, int docImageHeight, bool requiresTall, bool requiresWide)
        {
            MainImage = image;
            ImageWidth = docImageWidth;
            ImageHeight = docImageHeight;

            RequiresTall = requiresTall;
            RequiresWide = requiresWide;

            Text = new List<TextItem>();
        }

        public Cell SelfRender()
        {
            Cell Cell1 = new Cell();

            Independentsoft.Office.Word.Paragraph p = InfographicUtil.GetFloatingImagePara(this.ImageWidth, this.ImageHeight, MainImage, true, false);
            Cell1.Add(p);

            if(this.columnDefs != null && this.rowDefs != null){
                // The layout grid is sized from the number of row and column definitions.
                LayoutTableHelper textTable = new LayoutTableHelper(rowDefs.Length, columnDefs.Length);
                // One blank cell per column goes into row 0, so each column gets a cell carrying
                // its twip width.
                for (int i = 0; i < columnDefs.Length; i++)
                {
                    Cell cc = new Cell
                    {
                        Width = new Width(TableWidthUnit.Twips, columnDefs[i])
                    };
                    textTable.AddCell(cc, i, 0, 1, 1);
                }

                foreach (var text in Text)
                {
                    // A text cell takes the width of its starting column only. C must be a valid
                    // index into the column definitions, or an IndexOutOfRangeException is thrown.
                    Cell textCell = new Cell
                    {
                        Width = new Width(TableWidthUnit.Twips, columnDefs[text.C])
                    };

                    Independentsoft.Office.Word.Paragraph textPara = InfographicUtil.GetPara(text.Text, text.FontSize,text.Font, text.Color, HorizontalAlignmentType.Center, text.Bold, text.Italic, text.Underline);
                    textCell.Add(textPara);
                    // The arguments are column, row, column span and row span, in that order.
                    textTable.AddCell(textCell, text.C, text.R, text.CSpan, text.RSpan);
                }
                Cell1.Add(textTable.Build(0, false, rowDefs));
            }
            return Cell1;
            
        }

        /// <summary>
        /// Column widths are used as twips. Both arrays are stored as passed, and a later call
        /// replaces them.
        /// </summary>
        public void DefineTable(int[] columns, int[] rows)
        {
            this.columnDefs = columns;
            this.rowDefs = rows;
        }

        /// <summary>
        /// Spans default to 1 and styles default to off. tableColumn is a zero-based index into the
        /// column definitions.
        /// </summary>
        public void AddText(string text, string font, int fontSize, Color color, int tableColumn, int tableRow, bool bold = false, bool italic = false, bool underline = false, int colSpan = 1, int rowSpan = 1)
        {
            this.Text.Add(new TextItem { 
                Text = text, 
                Font = font, 
                FontSize = fontSize, 
                Color = color, 
                C = tableColumn, 
                R = tableRow, 
                CSpan = colSpan, 
                RSpan = rowSpan, 
                Bold = bold, 
                Italic = italic, 
                Underline = underline 
            });
        }

    }
}
