/*
 * Draws, for one sentence row, the brackets that show which nested groups begin at that row.
 * Setting either SentenceItem or SentenceRoot runs the same callback. The callback clears the old
 * drawing and draws again only when both are set and the root is deeper than one level. For each
 * level it asks SentenceItemGroupConnectorsCalculator for the group at that level whose first
 * member is this item. It draws one bracket for each group found, sized from that group's child
 * count and the GroupConnectorDefs constants.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace EVVEREL.LogicSentenceControl.View
{
	/// <summary>
	/// Interaction logic for GroupConnector.xaml
	/// </summary>
	public partial class GroupConnector : UserControl
	{
		#region Constructors
		public GroupConnector()
		{
			InitializeComponent();
		}
		#endregion Constructors

		#region Dependency Properties
		public LogicSentenceItem SentenceItem
		{
			get { return (LogicSentenceItem)GetValue(SentenceItemProperty); }
			set { SetValue(SentenceItemProperty, value); }
		}

		/// <summary>
		/// Both properties register OnItemChanged, so changing either one rebuilds the drawing from
		/// the current values of both.
		/// </summary>
		public static readonly DependencyProperty SentenceItemProperty =
			DependencyProperty.Register
			(
				"SentenceItem",
				typeof(LogicSentenceItem),
				typeof(GroupConnector),
				new PropertyMetadata(null, OnItemChanged)
			);

		internal LogicSentenceGroup SentenceRoot
		{
			get { return (LogicSentenceGroup)GetValue(SentenceRootProperty); }
			set { SetValue(SentenceRootProperty, value); }
		}

		public static readonly DependencyProperty SentenceRootProperty =
			DependencyProperty.Register
			(
				"SentenceRoot",
				typeof(LogicSentenceGroup),
				typeof(GroupConnector),
				new PropertyMetadata(null, OnItemChanged)
			);
		#endregion Dependency Properties

		#region Callbacks
		private static void OnItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			GroupConnector ctrlGroupConnector = d as GroupConnector;
			if (null == ctrlGroupConnector)
				return;

			// What was drawn for the previous item or root goes before anything is drawn anew.
			ctrlGroupConnector.m_panel.Children.Clear();
			ctrlGroupConnector.ClearValue(MarginProperty);

			LogicSentenceItem item = ctrlGroupConnector.SentenceItem;
			if (null == item)
				return;

			var root = ctrlGroupConnector.SentenceRoot;
			if (null == root)
				return;

			// A depth of 1 or less has no nested groups, so no brackets are drawn and the margin
			// stays cleared.
			int nDepth = root.Depth;
			if (1 >= nDepth)
				return;

			// The margin is set only when brackets may be drawn; the ClearValue above returns it
			// to its default in every other case.
			ctrlGroupConnector.Margin = new Thickness(GroupConnectorDefs.LeftMargin, 0, GroupConnectorDefs.RightMargin, 0);

			SentenceItemGroupConnectorsCalculator calculator =
				new SentenceItemGroupConnectorsCalculator();

			for (int nLevel = 0; nLevel < nDepth; nLevel++)
			{
				var groupWhereSentenceIsFirstMember =
					calculator.GetGroupWhereSentenceIsFirstMember(nLevel, item, ctrlGroupConnector.SentenceRoot);

				if (null == groupWhereSentenceIsFirstMember)
					continue;

				int nHeight = calculator.GetTotalChildsCount(groupWhereSentenceIsFirstMember);
				// The bracket spans GetTotalChildsCount rows of GridRowHeight each, minus
				// TopAndBottomMargin at the bottom, while its top arm sits at y =
				// TopAndBottomMargin, so both ends are inset by that margin.
				nHeight = nHeight * GroupConnectorDefs.GridRowHeight - GroupConnectorDefs.TopAndBottomMargin;

				// Example with ConnectorWidth 10 and depth 3: level 0 gives nX0 = 0 and nXTotal =
				// 20, and level 1 gives nX0 = 10 and nXTotal = 20. Every bracket's arms therefore
				// end at the same right edge, and deeper levels start further right.
				int nX0 = nLevel * GroupConnectorDefs.ConnectorWidth;
				int nX1 = (nDepth - nLevel - 1) * GroupConnectorDefs.ConnectorWidth;
				int nXTotal = nX0 + nX1;

				// Each bracket gets its own Canvas in m_panel, holding three lines that form a
				// bracket shape: a top arm, a vertical stem at nX0 and a bottom arm.
				Canvas painter = new Canvas();
				painter.Background = Brushes.Transparent;

				LineGeometry horizontal = new LineGeometry(new Point(nX0, GroupConnectorDefs.TopAndBottomMargin), new Point(nXTotal, GroupConnectorDefs.TopAndBottomMargin));
				painter.Children.Add(new System.Windows.Shapes.Path() { Data = horizontal });

				LineGeometry vertical = new LineGeometry(new Point(nX0, GroupConnectorDefs.TopAndBottomMargin), new Point(nX0, nHeight));
				painter.Children.Add(new System.Windows.Shapes.Path() { Data = vertical });

				LineGeometry last = new LineGeometry(new Point(nX0, nHeight), new Point(nXTotal, nHeight));
				painter.Children.Add(new System.Windows.Shapes.Path() { Data = last });

				ctrlGroupConnector.m_panel.Children.Add(painter);
			}
		}
		#endregion Callbacks
	}
}
