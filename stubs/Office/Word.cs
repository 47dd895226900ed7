// Stand-in for the Word object model (Microsoft.Office.Interop.Word) as an Outlook item's editor:
// the members the add-in calls, in the real ones' names and shapes. The document's text is the
// item's Body; a hyperlink shows as its text followed by " <address>". See README.
using System;

namespace Microsoft.Office.Interop.Word
{
    public enum WdCollapseDirection { wdCollapseEnd = 0, wdCollapseStart = 1 }
    public enum WdUnits { wdCharacter = 1, wdWord = 2, wdLine = 5, wdStory = 6 }
    public enum WdColor { wdColorAutomatic = -16777216, wdColorBlack = 0 }

    public class Document
    {
        private readonly Func<string> read;
        private readonly Action<string> write;

        public Document(Func<string> read, Action<string> write)
        {
            this.read = read;
            this.write = write;
            Application = new Application(this);
            Hyperlinks = new Hyperlinks(this);
        }

        public Application Application { get; private set; }
        public Hyperlinks Hyperlinks { get; private set; }

        internal string Text { get { return read() ?? ""; } }

        internal void Replace(int start, int end, string text)
        {
            var old = Text;
            write(old.Substring(0, start) + text + old.Substring(end));
        }

        /// <summary>Selects the whole document.</summary>
        public void Select()
        {
            Application.Selection.Start = 0;
            Application.Selection.End = Text.Length;
        }
    }

    public class Application
    {
        internal Application(Document document) { Selection = new Selection(document); }
        public Selection Selection { get; private set; }
    }

    public class Font
    {
        public float Size { get; set; } = 11;
        public int Bold { get; set; }
        public WdColor Color { get; set; } = WdColor.wdColorAutomatic;
    }

    public class Range
    {
        private readonly Document document;
        private readonly Selection selection;

        internal Range(Document document, Selection selection)
        {
            this.document = document;
            this.selection = selection;
            Start = selection.Start;
            End = selection.End;
        }

        public int Start { get; set; }
        public int End { get; set; }

        public string Text
        {
            get { return document.Text.Substring(Start, End - Start); }
            set
            {
                bool isSelection = selection.Start == Start && selection.End == End;
                document.Replace(Start, End, value);
                End = Start + value.Length;
                if (isSelection)
                {
                    selection.End = End;
                }
            }
        }

        public void Collapse(object Direction = null)
        {
            if (Direction is WdCollapseDirection && (WdCollapseDirection)Direction == WdCollapseDirection.wdCollapseEnd)
                Start = End;
            else
                End = Start;
        }
    }

    public class Selection
    {
        private readonly Document document;

        internal Selection(Document document) { this.document = document; }

        public int Start { get; set; }
        public int End { get; set; }
        /// <summary>
        /// Setting Font.Size, Bold or Color here only stores the number, because the stub's text is
        /// plain; in Word these change the formatting of the selected text.
        /// </summary>
        public Font Font { get; } = new Font();
        public Range Range { get { return new Range(document, this); } }

        public void Collapse(object Direction = null)
        {
            if (Direction is WdCollapseDirection && (WdCollapseDirection)Direction == WdCollapseDirection.wdCollapseEnd)
                Start = End;
            else
                End = Start;
        }

        /// <summary>Inserts at the end of the selection and extends the selection over the new text.</summary>
        public void InsertAfter(string Text)
        {
            document.Replace(End, End, Text);
            End += Text.Length;
        }

        /// <summary>Moves to the end of the line the selection ends in.</summary>
        public int EndKey(object Unit = null, object Extend = null)
        {
            // Unit and Extend are ignored, so this always moves to the end of the current line and
            // collapses; in Word wdStory moves to the document's end and wdExtend keeps the
            // selection's other end.
            int old = End;
            End = Start = lineEnd(End);
            return End - old;
        }

        /// <summary>Moves to the end of the next line, or to the end of the text on its last line.</summary>
        public int MoveDown(object Unit = null, object Count = null, object Extend = null)
        {
            // Count and Extend are ignored, so this moves one line at most; Word moves Count
            // lines.
            string text = document.Text;
            int next = text.IndexOf('\n', End);
            End = Start = next < 0 ? text.Length : lineEnd(next + 1);
            return next < 0 ? 0 : 1;
        }

        private int lineEnd(int position)
        {
            int end = document.Text.IndexOf('\n', position);
            return end < 0 ? document.Text.Length : end;
        }
    }

    public class Hyperlink
    {
        public string Address { get; internal set; }
        public string TextToDisplay { get; internal set; }
    }

    public class Hyperlinks
    {
        private readonly Document document;

        internal Hyperlinks(Document document) { this.document = document; }

        /// <summary>Replaces the anchor's text with the link's text followed by " &lt;address&gt;".</summary>
        public Hyperlink Add(object Anchor, object Address = null, object SubAddress = null, object ScreenTip = null, object TextToDisplay = null, object Target = null)
        {
            var range = (Range)Anchor;
            var link = new Hyperlink { Address = Convert.ToString(Address), TextToDisplay = (TextToDisplay as string) ?? Convert.ToString(Address) };
            range.Text = link.TextToDisplay + " <" + link.Address + ">";
            return link;
        }
    }
}
