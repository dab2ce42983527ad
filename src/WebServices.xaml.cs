using System;
using System.Windows;
using System.Windows.Controls;

namespace Free_Programming_Books.Design
{
	/// <summary>
	/// Interaction logic for WebServices.xaml
	/// </summary>
	public partial class WebServices : UserControl
	{
		/// <summary>
		/// Each construction of this control logs one WebServices page view.
		/// </summary>
		public WebServices()
		{
			this.InitializeComponent();
			GAHandler.sendPageViewRequest("WebServices");
		}

		/// <summary>
		/// Report a Bug via Email
		/// <b>Title ::: </b>Free Programming e-book Downloader ver1.0 - bug<br/>
		/// <b>Body ::: </b> All details about User's OS etc. to be entered here.
		/// </summary>
		/// <param name="sender">An object that raised this event.</param>
		/// <param name="e">Routed Event Arguments</param>
		private void labelReportBug_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// The version text in the subject is fixed here and does not come from the
				// assembly.
				String subject = "Free Programming e-book Downloader ver1.0 - bug ";
				// The leading blank lines leave room for the user's description above the system
				// details.
				String body = "\n\n\nOSVersion : " + System.Environment.OSVersion + "\n.NET Version : " + System.Environment.Version + "\nIs 64-Bit OS : " + System.Environment.Is64BitOperatingSystem + "\n";
				// Process.Start hands the mailto link to the default mail client. If that fails,
				// the catch reports it instead of letting the click handler throw.
				System.Diagnostics.Process.Start("mailto:support@project-home.example?subject=" + Uri.EscapeDataString(subject) + "&body=" + Uri.EscapeDataString(body));
				// The event label carries the same system details as the mail body.
				GAHandler.sendEventRequest("WebServices", "Bug Report", "Click", body, "1");
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex, true, false, "");
			}
		}

		/// <summary>
		/// Suggestion to admin via eMail.
		/// <b>Title ::: Free Programming e-book Downloader an - An idea</b>
		/// </summary>
		/// <param name="sender">An object that raised this event.</param>
		/// <param name="e">Routed Event Arguments</param>
		private void labelSuggestion_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// Unlike the bug report, this mail has only a subject and no body.
				String subject = "Free Programming e-book Downloader an - An idea ";
				System.Diagnostics.Process.Start("mailto:support@project-home.example?subject=" + Uri.EscapeDataString(subject));
				GAHandler.sendEventRequest("WebServices", "An Idea", "Click", "", "1");
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex, true, false, "");
			}
		}

		/// <summary>
		/// Visit the project releases page to check for a new version.
		/// </summary>
		/// <param name="sender">An object that raised this event.</param>
		/// <param name="e">Routed Event Arguments</param>
		private void labelCheckForUpdate_Click(object sender, RoutedEventArgs e)
		{
			System.Diagnostics.Process.Start("https://project-home.example/releases");
			GAHandler.sendEventRequest("WebServices", "Check for update", "Click", "https://project-home.example/releases", "1");
		}

		/// <summary>
		/// Visit Help Page
		/// </summary>
		/// <param name="sender">An object that raised this event.</param>
		/// <param name="e">Routed Event Arguments</param>
		private void labelOfflineHelp_Click(object sender, RoutedEventArgs e)
		{
			// Opens the same help page as the search screen's Help button, but the event is logged
			// under WebServices.
			System.Diagnostics.Process.Start("https://project-home.example/wikipage?title=Help");
			GAHandler.sendEventRequest("WebServices", "Help", "Click", "Help", "1");
		}

		/// <summary>
		/// Visit the project wiki for Latest News
		/// </summary>
		/// <param name="sender">An object that raised this event.</param>
		/// <param name="e">Routed Event Arguments</param>
		private void labelLatestNews_Click(object sender, RoutedEventArgs e)
		{
			System.Diagnostics.Process.Start("https://project-home.example/wikipage?title=News");
			GAHandler.sendEventRequest("WebServices", "News", "Click", "News", "1");
		}

		/// <summary>
		/// Visit New eMail letter page for Subscription.
		/// </summary>
		/// <param name="sender">An object that raised this event.</param>
		/// <param name="e">Routed Event Arguments</param>
		private void buttonSubscribe_Click(object sender, RoutedEventArgs e)
		{
			System.Diagnostics.Process.Start("http://newsletter.example/subscribe");
			GAHandler.sendEventRequest("WebServices", "Subscribe", "Click", "Subscribe", "1");
		}

		/// <summary>
		/// Visit New eMail letter page for UnSubscription.
		/// </summary>
		/// <param name="sender">An object that raised this event.</param>
		/// <param name="e">Routed Event Arguments</param>
		private void buttonUnSubscribe_Click(object sender, RoutedEventArgs e)
		{
			System.Diagnostics.Process.Start("http://newsletter.example/unsubscribe?u=YOUR_LIST_USER_ID&id=YOUR_LIST_ID");
			GAHandler.sendEventRequest("WebServices", "UnSubscribe", "Click", "UnSubscribe", "1");
		}

		private void labelProjectHome_Click(object sender, RoutedEventArgs e)
		{
			System.Diagnostics.Process.Start("https://project-home.example");
			// Logged under the About category rather than WebServices.
			GAHandler.sendEventRequest("About", "ProjectHome", "Click", "ProjectHome", "1");
		}
	}
}
