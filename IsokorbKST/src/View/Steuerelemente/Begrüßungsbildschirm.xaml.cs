/*
 * Splash window whose progress bar animates for a given time and then closes the window. Showing
 * the window starts the animation. Either the animation finishing or a click on the label calls
 * Schliesse, which closes the window at most once because a closed window is no longer visible.
 */
namespace IsokorbKST.View.Steuerelemente
{
	using System;
	using System.Windows;
	using System.Windows.Input;
	using System.Windows.Media.Animation;
	using IsokorbKST.Projekt;
	
	/// <summary>
	/// Interaction logic for Begrüßungsbildschirm.xaml
	/// </summary>
	internal partial class Begrüßungsbildschirm : Window {
		#region Member
		readonly double _fortschrittsanzeigeDauer;
		#endregion

		#region Konstruktor
		public Begrüßungsbildschirm(double fortschrittsanzeigeDauer) {
			this.InitializeComponent();
			
			if (Einstellungen.Projekt != null) {
				// Without a project in the settings, the duration stays 0.
				_fortschrittsanzeigeDauer = fortschrittsanzeigeDauer;
			}

			SetzeGröße();
		}
		#endregion
		
		#region Ereignisbehandlung
		void SetzeGröße() {
		}

		void StarteFortschrittanzeigeAnimation(double fortschrittsanzeigeDauer) {
			DoubleAnimation animation = new DoubleAnimation() {
				To = fortschrittsanzeigeDauer,
				Duration = new Duration(TimeSpan.FromMilliseconds(fortschrittsanzeigeDauer))
			};
			FortschrittsAnzeige.Minimum = 0;
			// Maximum is 40 % of the animated end value, so the bar looks full early. With 5000,
			// the value runs to 5000 over 5000 ms but reaches Maximum 2000 after 2000 ms.
			FortschrittsAnzeige.Maximum = fortschrittsanzeigeDauer * 0.4;

			animation.Completed += Animation_Completed;
			FortschrittsAnzeige.BeginAnimation(System.Windows.Controls.Primitives.RangeBase.ValueProperty, animation);
		}

		public void Schliesse()
		{
			if (this.IsVisible && this.IsLoaded)
			{
				// Dispatcher.Invoke runs Close on the UI thread, so callers on other threads can
				// use this method.
				this.Dispatcher.Invoke(this.Close);
			}
		}
		#region Fenster Ereignisse
		private void Begrüßungsbildschirm_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (this.IsVisible)
			{
				StarteFortschrittanzeigeAnimation(_fortschrittsanzeigeDauer);
			}
		}
		private void Animation_Completed(object sender, EventArgs e)
		{
			Schliesse();
		}
		#endregion
		#endregion

		private void LabelSchliessen_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			Schliesse();
		}
	}
}
