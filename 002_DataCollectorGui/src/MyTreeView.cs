/*
 * Makes a double-click on a node's checkbox act like a single press by rewriting the message
 * before the base TreeView handles it.
 */
using System.Windows.Forms;
using System.Drawing;


namespace DataCollectorGui
{
    class MyTreeView : TreeView
    {

        protected override void WndProc(ref Message m)
        {

            // 0x203 is WM_LBUTTONDBLCLK, and it is only rewritten when checkboxes are shown.
            if (m.Msg == 0x203 && CheckBoxes)
            {
                // Cursor.Position is in screen coordinates, and HitTest needs client coordinates.
                Point pt = PointToClient(Cursor.Position);
                TreeViewHitTestInfo info = this.HitTest(pt);
                if (info.Location == TreeViewHitTestLocations.StateImage)
                {
                    m.Msg = 0x201; //WM_LBUTTONDOWN

                }

            }

           // Every message, rewritten or not, still reaches the base handler.
           base.WndProc(ref m);


          

        }

    }


}
