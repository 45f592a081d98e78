using System.Drawing;
using System.Windows.Forms;

namespace RemoteDataCollectorInstaller.Controls
{
    /// <summary>
    /// Places the screens' labels and fields in rows, top to bottom.
    /// </summary>
    static class ScreenLayout
    {
        public static Label AddLabel(Control parent, string text, int y, int height = 20)
        {
            Label label = new Label();
            label.Text = text;
            label.Location = new Point(10, y);
            label.Size = new Size(620, height);
            parent.Controls.Add(label);
            return label;
        }

        /// <summary>A caption at the left and a text box beside it.</summary>
        public static TextBox AddField(Control parent, string caption, int y, bool password = false)
        {
            AddLabel(parent, caption, y + 3).Width = 150;
            TextBox box = new TextBox();
            box.Location = new Point(170, y);
            box.Width = 300;
            box.UseSystemPasswordChar = password;
            parent.Controls.Add(box);
            return box;
        }

        /// <summary>A red label for what keeps the screen from going on.</summary>
        public static Label AddErrorLabel(Control parent, int y)
        {
            Label label = AddLabel(parent, "", y, 40);
            label.ForeColor = Color.Red;
            return label;
        }
    }
}
