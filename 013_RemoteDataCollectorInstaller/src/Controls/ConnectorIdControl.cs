using System.Windows.Forms;
using RemoteDataCollectorInstaller.GenericWizard;
using RemoteDataCollectorInstaller.fmit_na_ws;

namespace RemoteDataCollectorInstaller.Controls
{
    /// <summary>
    /// Picks which of the account's connectors this collector serves.
    /// </summary>
    public class ConnectorIdControl : WizardScreen
    {
        public ListBox connectorListBox = new ListBox();
        public Label errorLabel;

        public ConnectorIdControl()
        {
            InitWizardScreen("Connector", "Select the Connector", "Connector");
            ScreenLayout.AddLabel(this, "Select the connector that this Remote Data Collector is for:", 10);
            connectorListBox.Location = new System.Drawing.Point(10, 40);
            connectorListBox.Size = new System.Drawing.Size(460, 200);
            Controls.Add(connectorListBox);
            errorLabel = ScreenLayout.AddErrorLabel(this, 250);
        }

        public override bool OnShow()
        {
            wizardControl.EnableButton(screenName);
            wizardControl.SetWizardButtons(true, true, true);

            connectorListBox.Items.Clear();
            foreach (Connector c in SharedData.connectorList)
                connectorListBox.Items.Add(c);
            int i = SharedData.connectorList.IndexOf(SharedData.selectedConnector);
            connectorListBox.SelectedIndex = i >= 0 ? i : (connectorListBox.Items.Count == 1 ? 0 : -1);
            return true;
        }

        public override bool OnNext()
        {
            Connector c = connectorListBox.SelectedItem as Connector;
            if (c == null)
            {
                errorLabel.Text = "Select a connector.";
                return false;
            }

            errorLabel.Text = "";
            SharedData.selectedConnector = c;
            SharedData.connectorId = c.ConnectorId;
            return true;
        }
    }
}
