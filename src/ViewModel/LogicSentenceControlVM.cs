/*
 * Keeps a logic sentence as a tree of LogicSentenceGroup nodes and shows its leaf sentences as a
 * flat list of row view models in Items. Each command passes the selected rows' underlying
 * sentences to LogicSentenceManager, which edits the tree. The command then rebuilds Items from
 * the tree through LoadSentence and marks the control dirty, and a SelectionHolder scope picks the
 * new selection. The expression text is recomputed after every load and whenever a row's logic
 * operator changes. GetResult validates the rows first and converts the tree to a FilterCollection
 * only when they pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

using C2Common;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;

using ER.Shared.Settings.Filters;

namespace EVVEREL.LogicSentenceControl.ViewModel
{
	public class LogicSentenceControlVM : ViewModelBase
	{
		#region Constructors
		public LogicSentenceControlVM(
			FieldsCollection fields,
			IFilterConverter converter,
			IMessageBoxService messageBoxService
		)
		{
			Ensure.ParamNotNull(fields, "fields");
			Ensure.ParamNotNull(converter, "converter");
			Ensure.ParamNotNull(messageBoxService, "messageBoxService");

			CmdAddBelow = new RelayCommand(OnCmdAddBelow);
			CmdAddAbove = new RelayCommand(OnCmdAddAbove);
			CmdRemove = new RelayCommand(OnCmdRemove);
			CmdGroup = new RelayCommand(OnCmdGroup);
			CmdUngroup = new RelayCommand(OnCmdUngroup);

			// These must be assigned before LoadSentence, which builds row view models from
			// m_fields and m_messageBoxService.
			m_messageBoxService = messageBoxService;
			m_fields = fields;
			m_filterConverter = converter;

			LoadSentence(new LogicSentenceGroup());

			// Relies on the loaded group producing at least one leaf row; First throws on an empty
			// list.
			SelectedItems.Add(Items.First());
		}
		#endregion Constructors

		#region Interface
		/// <summary>
		/// Load sentence
		/// </summary>
		/// <param name="filterCollection"></param>
		public void LoadSentence(FilterCollection filterCollection)
		{
			Ensure.ParamNotNull(filterCollection, "filterCollection");

			// Converts the incoming filters into a tree, replaces the current sentence with it and
			// selects the first row; the same First rule as in the constructor applies.
			FilterCollectionConverter logicSentenceConverter =
				new FilterCollectionConverter(m_filterConverter);

			var sentenceGroup = logicSentenceConverter.ConvertToTree(filterCollection);

			LoadSentence(sentenceGroup);

			SelectedItems.Clear();
			SelectedItems.Add(Items.First());
		}

		/// <summary>
		/// Validate
		/// </summary>
		/// <returns></returns>
		public ValidationResult Validate()
		{
			return ValidateInternal();
		}

		/// <summary>
		/// Get filter collection
		/// </summary>
		/// <returns></returns>
		public FilterCollection GetResult()
		{
			// On failure the first error found is shown as a warning and null is returned, so
			// callers must handle null.
			var validationResult = ValidateInternal();
			if (!validationResult.Valid)
			{
				m_messageBoxService.ShowWarning(validationResult.ErrorMessage);
				return null;
			}

			var sentenceGroupConverter = new LogicSentenceGroupConverter();
			return sentenceGroupConverter.Convert(m_sentenceTreeRoot);
		}
		#endregion Interface

		#region Properties
		/// <summary>
		/// Commands
		/// </summary>
		public ICommand CmdAddBelow { get; }

		/// <summary>
		/// Commands
		/// </summary>
		public ICommand CmdAddAbove { get; }

		/// <summary>
		/// Commands
		/// </summary>
		public ICommand CmdRemove { get; }

		/// <summary>
		/// Commands
		/// </summary>
		public ICommand CmdGroup { get; }

		/// <summary>
		/// Commands
		/// </summary>
		public ICommand CmdUngroup { get; }

		/// <summary>
		/// Spacing width
		/// </summary>
		public int AndOrComboWidth { get; } = GroupConnectorDefs.AndOrComboWidth;

		/// <summary>
		/// List of available selected items
		/// </summary>
		public ObservableList<LogicSentenceItemVM> SelectedItems { get; set; } =
			new ObservableList<LogicSentenceItemVM>();

		/// <summary>
		/// Items
		/// </summary>
		public ObservableList<LogicSentenceItemVM> Items
		{
			get { return m_items; }
			set { SetProperty(ref m_items, value, "Items"); }
		}
		private ObservableList <LogicSentenceItemVM> m_items = new ObservableList<LogicSentenceItemVM>();

		/// <summary>
		/// List of possible logic operators
		/// </summary>
		public List<string> LogicOperators
		{
			// A new list is built on each read.
			get { return new List<string>() { "And", "Or" }; }
		}

		/// <summary>
		/// Dirty indicator
		/// </summary>
		public Common.CDirtyIndicator DirtyIndicator { get; } = new Common.CDirtyIndicator();

		/// <summary>
		/// Column width
		/// </summary>
		public DataGridLength GroupingColWidth
		{
			get { return m_groupingColWidth; }
			set { SetProperty(ref m_groupingColWidth, value, "GroupingColWidth"); }
		}
		/// <summary>
		/// Starts at 140 and is recomputed from the tree depth on every load.
		/// </summary>
		private DataGridLength m_groupingColWidth = 140;

		public string LogicOperatorColumnName { get; set; }
			= Properties.Resources.IDS_COL_LOGIC_OPERATOR;

		public string FieldColumnName { get; set; }
			= Properties.Resources.IDS_COL_FIELD;

		public string OperatorColumnName { get; set; }
			= Properties.Resources.IDS_COL_OPERATOR;

		public string ValueColumnName { get; set; }
			= Properties.Resources.IDS_COL_VALUE;

		/// <summary>
		/// Expression
		/// </summary>
		public string Expression
		{
			get { return m_strExpression; }
			set { SetProperty(ref m_strExpression, value, "Expression"); }
		}
		private string m_strExpression;

		/// <summary>
		/// True if expression should be visible
		/// </summary>
		public bool IsExpressionVisible
		{
			get { return m_bIsExpressionVisible; }
			set { SetProperty(ref m_bIsExpressionVisible, value, "IsExpressionVisible"); }
		}
		private bool m_bIsExpressionVisible = true;
		#endregion Properties

		#region Implementation
		/// <summary>
		/// Load sentence
		/// </summary>
		/// <param name="sentenceGroup"></param>
		private void LoadSentence(LogicSentenceGroup sentenceGroup)
		{
			// Every load throws away the old row view models and rebuilds them from the tree, so
			// row objects do not survive a command. Code that tracks rows across a reload compares
			// UnderlyingSentence instead.
			Items.Clear();

			m_sentenceTreeRoot = sentenceGroup;
			// A new manager is made for each load so that it always works on the current root.
			m_logicSentenceManager = new LogicSentenceManager(m_sentenceTreeRoot, m_messageBoxService);

			LoadSentenceTree(sentenceGroup, sentenceGroup);

			// Depth 1 gives just AndOrComboWidth. Depth 3 gives 2 * 10 + (5 + 5) + AndOrComboWidth,
			// which leaves room for the GroupConnector brackets at 10 units per level and its margins.
			GroupingColWidth =
				((sentenceGroup.Depth - 1) * GroupConnectorDefs.ConnectorWidth +
					(GroupConnectorDefs.LeftMargin + GroupConnectorDefs.RightMargin) * (sentenceGroup.Depth - 1 > 0 ? 1 : 0) +
					AndOrComboWidth);

			// RefreshExpression reads m_sentenceTreeRoot, so it must run after the root is
			// replaced.
			RefreshExpression();
		}

		/// <summary>
		/// Load sentence from tree structure
		/// </summary>
		/// <param name="sentenceGroup"></param>
		/// <param name="root"></param>
		private void LoadSentenceTree(LogicSentenceGroup sentenceGroup, LogicSentenceGroup root)
		{
			// Walks the tree depth first: groups are descended into, and each leaf becomes one
			// row, so Items holds the leaves in tree order.
			foreach (LogicSentenceItem item in sentenceGroup.Items)
			{
				LogicSentenceGroup group = item as LogicSentenceGroup;
				if (null != group)
				{
					LoadSentenceTree(group, root);
					continue;
				}

				if (null == item)
					throw new ArgumentException();

				// Names are generated from the running row count, so rows are named from indexes
				// 0, 1, 2 and on in display order, and all rows are renamed on each reload.
				item.RowName = GetRowIndex(Items.Count);

				LogicSentenceItemVM itemVM = new LogicSentenceItemVM(m_fields, item, root, m_messageBoxService);
				itemVM.SelectedLogicOperatorChanged += (sender, args) =>
				{
					RefreshExpression();
				};
				// Only a change to dirty is passed up; a row turning clean never clears the
				// control's indicator.
				itemVM.DirtyIndicator.OnValueChanged += (bDirty) =>
				{
					if (bDirty)
						DirtyIndicator.IsDirty = true;
				};

				Items.Add(itemVM);
			}
		}

		/// <summary>
		/// Get row index / name
		/// </summary>
		/// <param name="nIndex"></param>
		/// <returns></returns>
		private string GetRowIndex(int nIndex)
		{
			var rowIndexGenerator = new SentenceItemNameGenerator();
			return rowIndexGenerator.Generate(nIndex);
		}

		/// <summary>
		/// Execute command
		/// </summary>
		private void OnCmdUngroup()
		{
			try
			{
				// The holder takes its snapshot of rows and selection here; its Dispose, run after
				// the reload below, picks the new selection.
				using (new SelectionHolder(this))
				{
					// items are already ordered, but just to be sure order them before processing
					var selectedItems = SelectedItems
							.OrderBy(x => Items.IndexOf(x))
							.Select(x => x.UnderlyingSentence).ToList();

					// Rows are passed in their order in Items, which is display order.
					m_logicSentenceManager.Ungroup(selectedItems);

					// Reloads so that Items, row names, column width and expression match the
					// edited tree.
					LoadSentence(m_sentenceTreeRoot);

					DirtyIndicator.IsDirty = true;
				}
			}
			catch (Exception e)
			{
				m_messageBoxService.Show(e, Properties.Resources.IDS_ERR_UNGROUPING);
			}
		}

		/// <summary>
		/// Execute command
		/// </summary>
		private void OnCmdGroup()
		{
			try
			{
				using (new SelectionHolder(this))
				{
					// items are already ordered, but just to be sure order them before processing
					var selectedItems = SelectedItems
							.OrderBy(x => Items.IndexOf(x))
							.Select(x => x.UnderlyingSentence).ToList();

					m_logicSentenceManager.Group(selectedItems);

					LoadSentence(m_sentenceTreeRoot);

					DirtyIndicator.IsDirty = true;
				}
			}
			catch (Exception e)
			{
				m_messageBoxService.Show(e, Properties.Resources.IDS_ERR_GROUPING);
			}
		}

		private void OnCmdRemove()
		{
			try
			{
				using (new SelectionHolder(this))
				{
					// Unlike grouping and ungrouping, removal passes the rows in selection order,
					// not display order.
					var selectedItems =
						SelectedItems.Select(x => x.UnderlyingSentence);

					m_logicSentenceManager.Remove(selectedItems);

					LoadSentence(m_sentenceTreeRoot);

					DirtyIndicator.IsDirty = true;
				}
			}
			catch (Exception e)
			{
				m_messageBoxService.Show(e, Properties.Resources.IDS_ERR_REMOVE);
			}
		}

		private void OnCmdAddBelow()
		{
			try
			{
				// Adding below uses the last selected row and adding above uses the first; with
				// nothing selected the command does nothing.
				var selectedItem = SelectedItems.LastOrDefault();
				if (null == selectedItem)
					return;

				using (new SelectionHolder(this))
				{
					m_logicSentenceManager.Add(selectedItem.UnderlyingSentence, EnumInsertDirection.Below);

					LoadSentence(m_sentenceTreeRoot);

					DirtyIndicator.IsDirty = true;
				}
			}
			catch (Exception e)
			{
				m_messageBoxService.Show(e, Properties.Resources.IDS_ERR_ADD);
			}
		}

		private void OnCmdAddAbove()
		{
			try
			{
				var selectedItem = SelectedItems.FirstOrDefault();
				if (null == selectedItem)
					return;

				using (new SelectionHolder(this))
				{
					m_logicSentenceManager.Add(selectedItem.UnderlyingSentence, EnumInsertDirection.Above);

					LoadSentence(m_sentenceTreeRoot);

					DirtyIndicator.IsDirty = true;
				}
			}
			catch (Exception e)
			{
				m_messageBoxService.Show(e, Properties.Resources.IDS_ERR_ADD);
			}
		}

		/// <summary>
		/// Refresh expression
		/// </summary>
		private void RefreshExpression()
		{
			LogicSentenceGroupConverter groupConverter = new LogicSentenceGroupConverter();
			// The converter's return value is not needed here; only the Expression text it builds
			// during Convert is read.
			groupConverter.Convert(m_sentenceTreeRoot);
			Expression = groupConverter.Expression;
		}

		/// <summary>
		/// Validation
		/// </summary>
		/// <returns></returns>
		private ValidationResult ValidateInternal()
		{
			var validationResult = new ValidationResult();

			// A single row with no field chosen counts as an empty sentence and passes, and the
			// new ValidationResult is returned unchanged.
			if (1 == Items.Count && null == Items.First().SelectedField)
				return validationResult;

			// Stops at the first invalid row and returns its result; if all pass, the last row's
			// result is returned.
			foreach (var item in Items)
			{
				validationResult = item.Validate();
				if (!validationResult.Valid)
					break;
			}

			return validationResult;
		}
		#endregion Implementation

		#region Members
		/// <summary>
		/// Fields instance
		/// </summary>
		private FieldsCollection m_fields;

		/// <summary>
		/// Filter converter
		/// </summary>
		private IFilterConverter m_filterConverter;

		/// <summary>
		/// Message box service
		/// </summary>
		private IMessageBoxService m_messageBoxService;

		/// <summary>
		/// Replaced by LoadSentence in the constructor, which also creates m_logicSentenceManager;
		/// the manager is null until then.
		/// </summary>
		private LogicSentenceGroup m_sentenceTreeRoot = new LogicSentenceGroup();

		/// <summary>
		/// Logic sentence manager
		/// </summary>
		private LogicSentenceManager m_logicSentenceManager;
		#endregion Members
	}

	/// <summary>
	/// Picks the selection after a command rebuilds Items. The constructor must run before the edit
	/// to capture the old rows, the selection and the index of the last selected row. Dispose runs
	/// after the reload and compares row counts to choose what to select.
	/// </summary>
	class SelectionHolder : IDisposable
	{
		#region Constructors
		public SelectionHolder(LogicSentenceControlVM logicSentenceControlVM)
		{
			Ensure.ParamNotNull(logicSentenceControlVM, "logicSentenceControlVM");

			m_logicSentenceControlVM = logicSentenceControlVM;
			m_itemsPrevious = new List<LogicSentenceItemVM>(m_logicSentenceControlVM.Items);
			m_selectedPrevious = new List<LogicSentenceItemVM>(m_logicSentenceControlVM.SelectedItems);
			m_nLastSelectedItemIndex =
				m_logicSentenceControlVM.Items.IndexOf(m_logicSentenceControlVM.SelectedItems.LastOrDefault());
		}
		#endregion Constructors

		#region IDisposable Implementation
		public void Dispose()
		{
			m_logicSentenceControlVM.SelectedItems.Clear();

			// something was deleted meaning that last count is greather then current count
			if (m_logicSentenceControlVM.Items.Count < m_itemsPrevious.Count)
			{
				// Example: five rows with index 4 last selected; removing two leaves three rows,
				// and since 4 >= 3, index 2, the new last row, is selected. If the old index still
				// fits, the row now at that position is selected.
				int nIndexOfItemToSelect =
					m_nLastSelectedItemIndex >= m_logicSentenceControlVM.Items.Count ?
					m_logicSentenceControlVM.Items.Count() - 1 : m_nLastSelectedItemIndex;

				m_logicSentenceControlVM.SelectedItems.Add(m_logicSentenceControlVM.Items[nIndexOfItemToSelect]);
			}
			// something was added (grouped)
			else if (m_logicSentenceControlVM.Items.Count > m_itemsPrevious.Count)
			{
				// Selects the first row whose sentence object was not present before, which is the
				// new row. Matching is by UnderlyingSentence because every view model was
				// recreated.
				var itemToSelect = m_logicSentenceControlVM.Items.FirstOrDefault(x => !m_itemsPrevious.Any(y => y.UnderlyingSentence == x.UnderlyingSentence));
				m_logicSentenceControlVM.SelectedItems.Add(itemToSelect);
			}
			else
			{
				// With the same row count, every row whose sentence was selected before is
				// selected again.
				var itemsToSelect = m_logicSentenceControlVM.Items
					.Where(x => m_selectedPrevious.Any(y => y.UnderlyingSentence == x.UnderlyingSentence));

				m_logicSentenceControlVM.SelectedItems.AddRange(itemsToSelect);
			}
		}
		#endregion IDisposable Implementation

		#region Members
		/// <summary>
		/// Logic sentence control VM
		/// </summary>
		private LogicSentenceControlVM m_logicSentenceControlVM;

		/// <summary>
		/// Logic sentence raw items
		/// </summary>
		private List<LogicSentenceItemVM> m_selectedPrevious;

		/// <summary>
		/// Logic sentence raw items
		/// </summary>
		private List<LogicSentenceItemVM> m_itemsPrevious;

		/// <summary>
		/// Position in Items of the last selected row when the snapshot was taken, used only when
		/// rows were removed.
		/// </summary>
		private int m_nLastSelectedItemIndex = 0;
		#endregion Members
	}
}
