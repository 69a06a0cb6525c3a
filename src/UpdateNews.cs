/*
 * Shows a fixed, always-on-top dialog with update details passed in by the caller: the latest
 * version, a download link, update news and a message of the day. The constructor fills the
 * controls after InitializeComponent creates them, then compares the given version with the
 * running assembly's version to choose the status text. Clicks on the download link or on links in
 * either rich text box all go through OpenInBrowser. The OK button hides the dialog instead of
 * closing it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Web;

namespace LagMeter
{
	public class UpdateNews : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonOK;
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label labelVersionString;
		private System.Windows.Forms.LinkLabel linkLabelDownloadLink;
		private System.Windows.Forms.RichTextBox richTextBoxMessage;
		private System.Windows.Forms.RichTextBox richTextBoxVersionText;
		private System.Windows.Forms.Label labelMessage;
		private System.Windows.Forms.Label labelVersionText;
		private System.Windows.Forms.Label labelLatestVersion;
		private System.Windows.Forms.Label labelUpToDate;
		private System.Windows.Forms.Label labelDownload;

		/// <summary>
		/// Throws if latestVersionString is null or cannot be parsed, because it is passed to
		/// System.Version.
		/// </summary>
		public UpdateNews(string latestVersionString, string versionTextString, string downloadLinkString, string messageTextString)
		{

			InitializeComponent();

			labelVersionString.Text			= latestVersionString;

			linkLabelDownloadLink.Text		= downloadLinkString;

			// Makes the whole label text one clickable link, though the click handler reads Text
			// rather than this link's data.
			linkLabelDownloadLink.Links.Add(0, linkLabelDownloadLink.Text.Length, linkLabelDownloadLink.Text);

			richTextBoxVersionText.Text		= versionTextString;		

			System.Version versionBuild = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
			System.Version latestVersionBuild = new System.Version(latestVersionString);
      
			if(latestVersionBuild > versionBuild) 
			{
				this.labelUpToDate.Text =	"Your copy is out-of-date.";
				this.labelUpToDate.ForeColor = Color.Red;
			}
      
			richTextBoxMessage.Text			= messageTextString;
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(UpdateNews));
			this.buttonOK = new System.Windows.Forms.Button();
			this.labelVersionString = new System.Windows.Forms.Label();
			this.linkLabelDownloadLink = new System.Windows.Forms.LinkLabel();
			this.richTextBoxMessage = new System.Windows.Forms.RichTextBox();
			this.richTextBoxVersionText = new System.Windows.Forms.RichTextBox();
			this.labelMessage = new System.Windows.Forms.Label();
			this.labelVersionText = new System.Windows.Forms.Label();
			this.labelLatestVersion = new System.Windows.Forms.Label();
			this.labelUpToDate = new System.Windows.Forms.Label();
			this.labelDownload = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.buttonOK.Location = new System.Drawing.Point(216, 344);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 0;
			this.buttonOK.Text = "&OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// labelVersionString
			// 
			this.labelVersionString.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelVersionString.Location = new System.Drawing.Point(104, 16);
			this.labelVersionString.Name = "labelVersionString";
			this.labelVersionString.Size = new System.Drawing.Size(136, 16);
			this.labelVersionString.TabIndex = 3;
			// 
			// linkLabelDownloadLink
			// 
			this.linkLabelDownloadLink.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.linkLabelDownloadLink.Location = new System.Drawing.Point(104, 40);
			this.linkLabelDownloadLink.Name = "linkLabelDownloadLink";
			this.linkLabelDownloadLink.Size = new System.Drawing.Size(384, 16);
			this.linkLabelDownloadLink.TabIndex = 4;
			this.linkLabelDownloadLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelDownloadLink_LinkClicked);
			// 
			// richTextBoxMessage
			// 
			this.richTextBoxMessage.BackColor = System.Drawing.SystemColors.ControlLight;
			this.richTextBoxMessage.Location = new System.Drawing.Point(16, 224);
			this.richTextBoxMessage.Name = "richTextBoxMessage";
			this.richTextBoxMessage.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
			this.richTextBoxMessage.Size = new System.Drawing.Size(472, 104);
			this.richTextBoxMessage.TabIndex = 5;
			this.richTextBoxMessage.Text = "";
			this.richTextBoxMessage.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.richTextBoxMessage_LinkClicked);
			// 
			// richTextBoxVersionText
			// 
			this.richTextBoxVersionText.BackColor = System.Drawing.SystemColors.ControlLight;
			this.richTextBoxVersionText.Location = new System.Drawing.Point(16, 96);
			this.richTextBoxVersionText.Name = "richTextBoxVersionText";
			this.richTextBoxVersionText.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
			this.richTextBoxVersionText.Size = new System.Drawing.Size(472, 104);
			this.richTextBoxVersionText.TabIndex = 6;
			this.richTextBoxVersionText.Text = "";
			this.richTextBoxVersionText.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.richTextBoxVersionText_LinkClicked);
			// 
			// labelMessage
			// 
			this.labelMessage.Location = new System.Drawing.Point(16, 208);
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Size = new System.Drawing.Size(144, 16);
			this.labelMessage.TabIndex = 7;
			this.labelMessage.Text = "Message of the Day";
			// 
			// labelVersionText
			// 
			this.labelVersionText.Location = new System.Drawing.Point(16, 80);
			this.labelVersionText.Name = "labelVersionText";
			this.labelVersionText.Size = new System.Drawing.Size(100, 16);
			this.labelVersionText.TabIndex = 8;
			this.labelVersionText.Text = "Update News";
			// 
			// labelLatestVersion
			// 
			this.labelLatestVersion.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelLatestVersion.Location = new System.Drawing.Point(16, 16);
			this.labelLatestVersion.Name = "labelLatestVersion";
			this.labelLatestVersion.Size = new System.Drawing.Size(72, 16);
			this.labelLatestVersion.TabIndex = 9;
			this.labelLatestVersion.Text = "Latest version:";
			this.labelLatestVersion.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelUpToDate
			// 
			this.labelUpToDate.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelUpToDate.Location = new System.Drawing.Point(280, 16);
			this.labelUpToDate.Name = "labelUpToDate";
			this.labelUpToDate.Size = new System.Drawing.Size(208, 16);
			this.labelUpToDate.TabIndex = 10;
			this.labelUpToDate.Text = "Your copy is up-to-date.";
			// 
			// labelDownload
			// 
			this.labelDownload.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelDownload.Location = new System.Drawing.Point(16, 40);
			this.labelDownload.Name = "labelDownload";
			this.labelDownload.Size = new System.Drawing.Size(72, 16);
			this.labelDownload.TabIndex = 11;
			this.labelDownload.Text = "Download:";
			this.labelDownload.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// UpdateNews
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(504, 410);
			this.ControlBox = false;
			this.Controls.Add(this.labelDownload);
			this.Controls.Add(this.labelUpToDate);
			this.Controls.Add(this.labelLatestVersion);
			this.Controls.Add(this.labelVersionText);
			this.Controls.Add(this.labelMessage);
			this.Controls.Add(this.richTextBoxVersionText);
			this.Controls.Add(this.richTextBoxMessage);
			this.Controls.Add(this.linkLabelDownloadLink);
			this.Controls.Add(this.labelVersionString);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(510, 416);
			this.Name = "UpdateNews";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Update News";
			this.TopMost = true;
			this.ResumeLayout(false);

		}
		#endregion

		private void linkLabelDownloadLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			OpenInBrowser(linkLabelDownloadLink.Text);	
			this.linkLabelDownloadLink.LinkVisited = true;
		}

		private static void OpenInBrowser(string link)
		{
			Uri uri;
			// Only absolute http or https addresses are launched; relative text and other schemes
			// are ignored without notice.
			if (Uri.TryCreate(link, UriKind.Absolute, out uri)
				&& (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
			{
				System.Diagnostics.Process.Start(uri.AbsoluteUri);
			}
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// Hiding keeps the form and its controls alive; nothing here disposes it.
			this.Hide();
		}

		private void richTextBoxVersionText_LinkClicked(object sender, System.Windows.Forms.LinkClickedEventArgs e)
		{
			OpenInBrowser(e.LinkText);	
		}

		//LinkClicked event for richTextBoxMessage
		private void richTextBoxMessage_LinkClicked(object sender, System.Windows.Forms.LinkClickedEventArgs e)
		{
			OpenInBrowser(e.LinkText);
		}
	}
}
