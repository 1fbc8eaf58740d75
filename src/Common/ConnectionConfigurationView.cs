/*
 * Shows one BO for editing. The constructor loads its four strings and the restart flag into the
 * controls, and the OK handler writes them all back before it sets the OK result and closes. Enter
 * and Escape act as OK and Cancel through AcceptButton and CancelButton. No field is checked, so
 * an empty or non-numeric port reaches the BO exactly as typed.
 */
using System;
using System.Windows.Forms;

namespace Common
{
    /// <summary>
    /// Edits the address of the ID service and of the token server. OK copies the fields into the
    /// BO; Cancel leaves it as it was.
    /// </summary>
    public class ConnectionConfigurationView : Form
    {
        private BO bo;

        private Label labelServer;
        private Label labelPort;
        private Label labelStsServer;
        private Label labelStsPort;
        private TextBox textServer;
        private TextBox textPort;
        private TextBox textStsServer;
        private TextBox textStsPort;
        private CheckBox checkRestart;
        private Button buttonOK;
        private Button buttonCancel;

        public ConnectionConfigurationView(BO bo)
        {
            // This must come before the copies below, because the controls are null until it
            // creates them.
            InitializeComponent();
            this.bo = bo;
            textServer.Text = bo.Server;
            textPort.Text = bo.Port;
            textStsServer.Text = bo.StsServer;
            textStsPort.Text = bo.StsPort;
            checkRestart.Checked = bo.Restart;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            bo.Server = textServer.Text;
            bo.Port = textPort.Text;
            bo.StsServer = textStsServer.Text;
            bo.StsPort = textStsPort.Text;
            bo.Restart = checkRestart.Checked;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            this.labelServer = new Label();
            this.labelPort = new Label();
            this.labelStsServer = new Label();
            this.labelStsPort = new Label();
            this.textServer = new TextBox();
            this.textPort = new TextBox();
            this.textStsServer = new TextBox();
            this.textStsPort = new TextBox();
            this.checkRestart = new CheckBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // labelServer
            // 
            this.labelServer.AutoSize = true;
            this.labelServer.Location = new System.Drawing.Point(12, 15);
            this.labelServer.Name = "labelServer";
            this.labelServer.Text = "Service server:";
            // 
            // textServer
            // 
            this.textServer.Location = new System.Drawing.Point(130, 12);
            this.textServer.Name = "textServer";
            this.textServer.Size = new System.Drawing.Size(200, 20);
            this.textServer.TabIndex = 0;
            // 
            // labelPort
            // 
            this.labelPort.AutoSize = true;
            this.labelPort.Location = new System.Drawing.Point(12, 41);
            this.labelPort.Name = "labelPort";
            this.labelPort.Text = "Service port:";
            // 
            // textPort
            // 
            this.textPort.Location = new System.Drawing.Point(130, 38);
            this.textPort.Name = "textPort";
            this.textPort.Size = new System.Drawing.Size(200, 20);
            this.textPort.TabIndex = 1;
            // 
            // labelStsServer
            // 
            this.labelStsServer.AutoSize = true;
            this.labelStsServer.Location = new System.Drawing.Point(12, 67);
            this.labelStsServer.Name = "labelStsServer";
            this.labelStsServer.Text = "Token server:";
            // 
            // textStsServer
            // 
            this.textStsServer.Location = new System.Drawing.Point(130, 64);
            this.textStsServer.Name = "textStsServer";
            this.textStsServer.Size = new System.Drawing.Size(200, 20);
            this.textStsServer.TabIndex = 2;
            // 
            // labelStsPort
            // 
            this.labelStsPort.AutoSize = true;
            this.labelStsPort.Location = new System.Drawing.Point(12, 93);
            this.labelStsPort.Name = "labelStsPort";
            this.labelStsPort.Text = "Token server port:";
            // 
            // textStsPort
            // 
            this.textStsPort.Location = new System.Drawing.Point(130, 90);
            this.textStsPort.Name = "textStsPort";
            this.textStsPort.Size = new System.Drawing.Size(200, 20);
            this.textStsPort.TabIndex = 3;
            // 
            // checkRestart
            // 
            this.checkRestart.AutoSize = true;
            this.checkRestart.Location = new System.Drawing.Point(130, 118);
            this.checkRestart.Name = "checkRestart";
            this.checkRestart.TabIndex = 4;
            this.checkRestart.Text = "Restart the console";
            this.checkRestart.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(174, 150);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 5;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(255, 150);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // ConnectionConfigurationView
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(344, 187);
            this.Controls.Add(this.labelServer);
            this.Controls.Add(this.textServer);
            this.Controls.Add(this.labelPort);
            this.Controls.Add(this.textPort);
            this.Controls.Add(this.labelStsServer);
            this.Controls.Add(this.textStsServer);
            this.Controls.Add(this.labelStsPort);
            this.Controls.Add(this.textStsPort);
            this.Controls.Add(this.checkRestart);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConnectionConfigurationView";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Connection Configuration";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
