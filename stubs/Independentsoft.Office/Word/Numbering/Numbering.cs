// Stand-in for Independentsoft.Office.Word.Numbering (not served): list definitions (the numbering part) and the
// paragraph's reference to them.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Independentsoft.Office.Word.Numbering
{
    public class NumberingReference
    {
        public int NumberingID { get; set; }
        public int NumberingLevelID { get; set; }

        internal W.NumberingProperties ToXml() => new W.NumberingProperties(
            new W.NumberingLevelReference { Val = NumberingLevelID }, new W.NumberingId { Val = NumberingID });
    }

    public class NumberingLevelText
    {
        internal string Value;

        public NumberingLevelText()
        {
            Value = "";
        }

        public NumberingLevelText(string text)
        {
            Value = text;
        }
    }

    /// <summary>Paragraph formatting of a list level.</summary>
    public class LevelParagraphProperties
    {
        public Indentation Indentation { get; set; }
    }

    public class NumberingLevel
    {
        public int Level { get; set; }
        public NumberingFormat Format { get; set; }
        public NumberingLevelText Text { get; set; }
        public LevelParagraphProperties ParagraphProperties { get; } = new LevelParagraphProperties();

        internal W.Level ToXml()
        {
            var l = new W.Level { LevelIndex = Level };
            l.Append(new W.StartNumberingValue { Val = 1 });
            l.Append(new W.NumberingFormat { Val = W.NumberFormatValues.Bullet });
            l.Append(new W.LevelText { Val = Text?.Value ?? "" });
            l.Append(new W.LevelJustification { Val = W.LevelJustificationValues.Left });
            if (ParagraphProperties.Indentation != null)
                l.Append(new W.PreviousParagraphProperties(ParagraphProperties.Indentation.ToXml()));
            string t = Text?.Value ?? "";
            // Bullet characters of the symbol fonts (private use area) need that font.
            if (t.Length == 1 && t[0] >= '\uF000')
                l.Append(new W.NumberingSymbolRunProperties(new W.RunFonts { Ascii = "Symbol", HighAnsi = "Symbol", Hint = W.FontTypeHintValues.Default }));
            return l;
        }
    }

    public class LevelCollection : Collection<NumberingLevel>
    {
    }

    public class AbstractNumbering
    {
        public int ID { get; set; }
        public LevelCollection Levels { get; } = new LevelCollection();

        internal W.AbstractNum ToXml()
        {
            var a = new W.AbstractNum { AbstractNumberId = ID };
            a.Append(new W.MultiLevelType { Val = W.MultiLevelValues.HybridMultilevel });
            foreach (NumberingLevel l in Levels.OrderBy(x => x.Level)) a.Append(l.ToXml());
            return a;
        }
    }

    public class AbstractNumberingCollection : Collection<AbstractNumbering>
    {
    }

    public class NumberingDefinitionInstance
    {
        public int ID { get; set; }
        public int AbstractNumberingID { get; set; }
    }

    public class NumberingDefinitionInstanceCollection : Collection<NumberingDefinitionInstance>
    {
    }

    public class NumberingDefinitions
    {
        internal W.Numbering Original;
        internal OpenXmlPart Source;

        public AbstractNumberingCollection AbstractNumberings { get; } = new AbstractNumberingCollection();
        public NumberingDefinitionInstanceCollection Numberings { get; } = new NumberingDefinitionInstanceCollection();

        internal W.Numbering ToXml(WordWriter w)
        {
            var n = Original != null ? w.CloneFrom(Original, Source) : new W.Numbering();
            W.NumberingInstance firstNum = n.GetFirstChild<W.NumberingInstance>();
            foreach (AbstractNumbering a in AbstractNumberings)
            {
                if (firstNum != null) n.InsertBefore(a.ToXml(), firstNum);
                else n.Append(a.ToXml());
            }
            foreach (NumberingDefinitionInstance i in Numberings)
                n.Append(new W.NumberingInstance(new W.AbstractNumId { Val = i.AbstractNumberingID }) { NumberID = i.ID });
            return n;
        }
    }
}
