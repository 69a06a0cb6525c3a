/*
 * xUnit tests that build the update dialog with fixed news and message texts, then inspect its
 * controls by name. Link tests call each control's protected OnLinkClicked through reflection and
 * judge the outcome by what it throws: a Win32Exception counts as the link being passed on, and no
 * exception counts as it being ignored. The last test shows the dialog modally and closes it with
 * a simulated Enter key.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LagMeter.Tests
{
	public class UpdateNewsTests
	{
		/// <summary>
		/// Only the version and download link vary. The news text holds an absolute http link, and
		/// the message holds only a scheme-less one.
		/// </summary>
		private static UpdateNews NewForm(string latestVersion, string downloadLink)
		{
			return new UpdateNews(latestVersion, "News http://example.com/news", downloadLink, "Message www.example.org");
		}

		// Raises LinkClicked through the control's own protected OnLinkClicked; returns what it threw, or null.
		private static Exception RaiseLinkClicked(Control control, EventArgs e)
		{
			try
			{
				// Looking the method up on the runtime type works for both LinkLabel and
				// RichTextBox. Exceptions from the handler arrive wrapped in
				// TargetInvocationException.
				control.GetType().GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
				return null;
			}
			catch (TargetInvocationException exception)
			{
				// Unwrapping lets callers assert on the handler's own exception type.
				return exception.InnerException;
			}
		}

		[Fact]
		public void ShowsTheNews()
		{
			using (UpdateNews form = NewForm("2.0", "https://example.com/download"))
			{
				LinkLabel link = (LinkLabel)form.Controls["linkLabelDownloadLink"];
				Assert.Equal("2.0", form.Controls["labelVersionString"].Text);
				Assert.Equal("https://example.com/download", link.Text);
				// The whole label text forms one link whose data is the download address.
				Assert.Equal("https://example.com/download", ((LinkLabel.Link)Assert.Single(link.Links)).LinkData);
				Assert.Equal("News http://example.com/news", form.Controls["richTextBoxVersionText"].Text);
				Assert.Equal("Message www.example.org", form.Controls["richTextBoxMessage"].Text);
				Assert.Equal(0, form.Icon.ToBitmap().GetPixel(8, 8).A);
			}
		}

		[Fact]
		public void OnlyANewerVersionIsOutOfDate()
		{
			using (UpdateNews form = NewForm("1.0.0.1", "https://example.com/download"))
			{
				Assert.Equal("Your copy is out-of-date.", form.Controls["labelUpToDate"].Text);
				Assert.Equal(Color.Red, form.Controls["labelUpToDate"].ForeColor);
			}
			foreach (string version in new string[] { "1.0.0.0", "0.9" })
			{
				using (UpdateNews form = NewForm(version, "https://example.com/download"))
				{
					Assert.Equal("Your copy is up-to-date.", form.Controls["labelUpToDate"].Text);
				}
			}
		}

		[Fact]
		public void DownloadLinkOpensItsTextAndIsMarkedVisited()
		{
			using (UpdateNews form = NewForm("2.0", "https://example.com/download"))
			{
				LinkLabel link = (LinkLabel)form.Controls["linkLabelDownloadLink"];
				Assert.IsType<Win32Exception>(RaiseLinkClicked(link, new LinkLabelLinkClickedEventArgs(link.Links[0])));
			}
			using (UpdateNews form = NewForm("2.0", "download.zip"))
			{
				LinkLabel link = (LinkLabel)form.Controls["linkLabelDownloadLink"];
				// A bare file name raises nothing, yet the link still ends up marked visited.
				Assert.Null(RaiseLinkClicked(link, new LinkLabelLinkClickedEventArgs(link.Links[0])));
				Assert.True(link.LinkVisited);
			}
		}

		[Fact]
		public void LinksInBothTextsOpenTheClickedLink()
		{
			using (UpdateNews form = NewForm("2.0", "https://example.com/download"))
			{
				foreach (string name in new string[] { "richTextBoxVersionText", "richTextBoxMessage" })
				{
					// Both rich text boxes pass an absolute http link on, shown by the same
					// Win32Exception.
					Assert.IsType<Win32Exception>(RaiseLinkClicked(form.Controls[name], new LinkClickedEventArgs("http://example.com/news")));
				}
			}
		}

		[Fact]
		public void OnlyAbsoluteHttpAndHttpsLinksReachTheShell()
		{
			using (UpdateNews form = NewForm("2.0", "https://example.com/download"))
			{
				Control message = form.Controls["richTextBoxMessage"];
				// Relative, empty, scheme-less, file and ftp targets must raise nothing. Only the
				// https target after the loop throws.
				foreach (string ignored in new string[] { "news.html", "", "www.example.org", "file:///etc/passwd", "ftp://example.com/file" })
				{
					Assert.Null(RaiseLinkClicked(message, new LinkClickedEventArgs(ignored)));
				}
				Assert.IsType<Win32Exception>(RaiseLinkClicked(message, new LinkClickedEventArgs("https://example.com/news")));
			}
		}

		[Fact]
		public void EnterHidesTheDialogWithoutDisposingIt()
		{
			using (UpdateNews form = NewForm("2.0", "https://example.com/download"))
			{
				form.Shown += delegate
				{
					// Enter is sent once the form is shown. If the dialog did not close on it,
					// ShowDialog would never return and the test would hang.
					typeof(Form).GetMethod("ProcessDialogKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { Keys.Enter });
				};
				form.ShowDialog();
				// A form closed from ShowDialog is hidden rather than disposed, so it can still be
				// inspected here before the using block disposes it.
				Assert.False(form.Visible);
				Assert.False(form.IsDisposed);
			}
		}
	}
}
