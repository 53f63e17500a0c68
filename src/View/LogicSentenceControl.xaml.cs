/*
 * Maps keyboard shortcuts on the data grid to the commands bound to the control's buttons: Delete
 * alone removes, and Ctrl with N, G or U adds, groups or ungroups.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace EVVEREL.LogicSentenceControl.View
{
	/// <summary>
	/// Interaction logic for LogicSentenceControl.xaml
	/// </summary>
	public partial class LogicSentenceControl : UserControl
	{
		#region Constructors
		public LogicSentenceControl()
		{
			InitializeComponent();
		}
		#endregion Constructors

		#region Callbacks
		private void OnDataGrid_KeyDown(object sender, KeyEventArgs e)
		{
			// Any exception from a command is caught and dropped here, so the key handler itself
			// never throws.
			try
			{
				// With Ctrl held, Delete does nothing; without Ctrl, every key but Delete is
				// ignored.
				if (!Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
				{
					if (Key.Delete == e.Key)
						m_wndButtonRemove.Command.Execute(null);
					return;
				}

				switch (e.Key)
				{
					case Key.N:
						m_wndButtonAdd.Command.Execute(null);
						break;
					case Key.G:
						m_wndButtonGroup.Command.Execute(null);
						break;
					case Key.U:
						m_wndButtonUngroup.Command.Execute(null);
						break;
					default:
						break;
				}
			}
			catch (Exception)
			{
			}
		}
		#endregion Callbacks
	}
}
