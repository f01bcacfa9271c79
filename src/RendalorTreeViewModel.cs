/*
 * Builds the node tree behind a checkbox tree view, with each node tracking a tri-state check,
 * expansion, selection, font weight, visibility and labels, and raising PropertyChanged. Checking
 * a node pushes a definite value down to all its descendants and recomputes each ancestor as
 * checked, unchecked or indeterminate (null). Expanding a node expands its ancestors, and
 * collapsing it collapses its descendants. A change made through IsChecked first raises a preview
 * event that subscribers can cancel by setting Handled. InitializeParentRelationship links parents
 * for trees whose Children lists were filled directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace Quabetro.Visualization
{
	public  class RendalorTreeViewModel : INotifyPropertyChanged
	{
		/// <summary>
		/// Raised before an IsChecked assignment takes effect; a handler that sets Handled on the
		/// args stops the change.
		/// </summary>
		public event RendalorTreeViewModelIsCheckEventHandler PreviewRendalorTreeViewModelIsCheckEvent;

		#region Data

		private RendalorTreeViewModel _parent;

		/// <summary>
		/// Null means indeterminate, meaning this node's children do not all share one state.
		/// </summary>
		private bool? _isChecked = false;
		private bool? _isExpanded = true;
		private FontWeight _FontWeight = FontWeights.Normal;
		private bool _isSelected = false;
		private String _Name = "";
		private String _extraLabel = "";
		private Visibility _checkBoxVisibility = Visibility.Visible;
		private Visibility _nodeVisibility = Visibility.Visible;

		#endregion // Data

		#region CTOR

		public RendalorTreeViewModel(string name)
			: this(name, null)
		{
		}

		/// <summary>
		/// Tier is the depth: 0 for a root, otherwise the parent's Tier plus one, fixed here. The
		/// new node is not added to the parent's Children.
		/// </summary>
		public RendalorTreeViewModel(string name, RendalorTreeViewModel parent)
		{
			this.Name = name;
			_parent = parent;

			this.Children = new List<RendalorTreeViewModel>();
			if (_parent == null)
				Tier = 0;
			else
				Tier = _parent.Tier + 1;
		}

		#endregion // CTOR

		#region Public Members

		public String Name
		{
			get { return _Name; }
			set
			{
				if (value != _Name)
				{
					_Name = value;
					this.NotifyPropertyChanged("Name");
				}
			}
		}

		public String ExtraLabel
		{
			get { return _extraLabel; }
			set
			{
				if (value != _extraLabel)
				{
					_extraLabel = value;
					this.NotifyPropertyChanged("ExtraLabel");
				}
			}
		}

		/// <summary>
		/// The setter lets callers replace the list; SetIsChecked and IsExpanded walk whichever
		/// list is current.
		/// </summary>
		public List<RendalorTreeViewModel> Children { get; set; }

		public int Tier { get; private set; }

		/// <summary>
		/// Gets the parent of this node. If it's null then it's a root node
		/// </summary>
		public RendalorTreeViewModel Parent
		{
			get
			{
				return _parent;
			}
		}

		/// <summary>
		/// Gets/sets whether this TreeViewItem 
		/// is checked.
		/// </summary>
		public bool? IsChecked
		{
			get { return _isChecked; }
			set
			{
				// The preview event fires even when the value equals the current state. Only when
				// no handler marks it handled does SetIsChecked run, and it then propagates both
				// down and up.
				if (!this.PreviewDispatchRendalorTreeViewModelIsCheckEvent())
				{
					this.SetIsChecked(value, true, true);
				}
			}
		}

		public Visibility NodeVisibility
		{
			get
			{
				return _nodeVisibility;
			}
			set
			{
				_nodeVisibility = value;
				this.NotifyPropertyChanged("NodeVisibility");
			}
		}

		public Visibility CheckBoxVisibility
		{
			get
			{
				return _checkBoxVisibility;
			}
			set
			{
				_checkBoxVisibility = value;
				this.NotifyPropertyChanged("CheckBoxVisibility");
			}
		}

		/// <summary>
		/// Gets/sets whether the TreeViewItem 
		/// associated with this object is expanded.
		/// </summary>
		public bool? IsExpanded
		{
			get { return _isExpanded; }
			set
			{
				// A change between null and false still counts and notifies.
				if (value != _isExpanded)
				{
					_isExpanded = value;
					NotifyPropertyChanged("IsExpanded");
				}

				// Runs even when the value did not change. Example: expanding a grandchild sets
				// its parent's IsExpanded, which then expands the root. Any state other than true
				// (false or null) recursively collapses every descendant.
				if (_isExpanded == true)
				{
					if (_parent != null)
					{
						_parent.IsExpanded = true;
					}
				}
				else
				{
					foreach (RendalorTreeViewModel child in this.Children)
					{
						child.IsExpanded = false;
					}
				}
			}
		}

		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				if (value == _isSelected)
				{
					return;
				}
				_isSelected = value;
				NotifyPropertyChanged("IsSelected");
			}
		}

		public FontWeight FontWeightProp
		{
			get
			{
				return _FontWeight;
			}
			set
			{
				_FontWeight = value;
				NotifyPropertyChanged("FontWeightProp");
			}
		}
		#endregion // Public Members

		#region Public Methods

		/// <summary>
		/// An equal value returns at once, which also ends the recursion where propagation meets a
		/// node already in that state. When called directly, this skips the preview event that
		/// IsChecked raises. The notification comes last, so the ancestors and descendants that
		/// change notify before this node does.
		/// </summary>
		public void SetIsChecked(bool? value, bool updateChildren, bool updateParent)
		{
			if (value == _isChecked)
				return;

			_isChecked = value;

			// A null value is not pushed down. Children get updateParent false so that they do not
			// recompute this node once each inside the loop.
			if (updateChildren && _isChecked.HasValue)
				Children.ForEach(c => c.SetIsChecked(_isChecked, true, false));

			if (updateParent && _parent != null)
			{
				// The parent takes this node's value when all its children share it, and is
				// indeterminate (null) otherwise; its other children are left alone.
				_parent.SetIsChecked(_parent.Children.All(c => c._isChecked == _isChecked) ? _isChecked : null, false, true);
			}

			this.NotifyPropertyChanged("IsChecked");
		}

		/// <summary>
		/// Returns true only when a subscriber exists and sets Handled, so with no subscribers the
		/// change always goes ahead. Every handler receives the same args, so a later handler can
		/// reset Handled.
		/// </summary>
		private bool PreviewDispatchRendalorTreeViewModelIsCheckEvent()
		{
			if (this.PreviewRendalorTreeViewModelIsCheckEvent != null)
			{
				RendalorTreeViewModelIsCheckEventArgs args = new RendalorTreeViewModelIsCheckEventArgs(this);

				this.PreviewRendalorTreeViewModelIsCheckEvent(args);

				return args.Handled;
			}
			else
				return false;
		}

		/// <summary>
		/// Null handlers are ignored. Adding the same handler twice makes it run twice, and it then
		/// takes two unsubscribes to remove.
		/// </summary>
		public void SubscribeToPreviewRendalorTreeViewModelIsCheckEvent(RendalorTreeViewModelIsCheckEventHandler eventHandler)
		{
			if (eventHandler != null)
			{
				this.PreviewRendalorTreeViewModelIsCheckEvent += eventHandler;
			}
		}

		public void UnsubscribeToPreviewRendalorTreeViewModelIsCheckEvent(RendalorTreeViewModelIsCheckEventHandler eventHandler)
		{
			if (eventHandler != null)
			{
				this.PreviewRendalorTreeViewModelIsCheckEvent -= eventHandler;
			}
		}

		/// <summary>
		/// Recursively points each descendant's parent link at the node holding it in Children; it
		/// sets only the link and leaves Tier as it was at construction.
		/// </summary>
		public void InitializeParentRelationship()
		{
			foreach (RendalorTreeViewModel child in this.Children)
			{
				child._parent = this;
				child.InitializeParentRelationship();
			}
		}

		#endregion // Public Methods

		#region INotifyPropertyChanged Members

		private void NotifyPropertyChanged(String info)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(info));
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;
		#endregion
	}

	/// <summary>
	/// Args for the preview check event; Handled starts false and Source is fixed by the
	/// constructor.
	/// </summary>
	public class RendalorTreeViewModelIsCheckEventArgs : EventArgs
	{
		private RendalorTreeViewModel _source;
		private bool _handled;

		public bool Handled
		{
			get
			{
				return _handled;
			}
			set
			{
				_handled = value;
			}
		}

		public RendalorTreeViewModel Source
		{
			get
			{
				return _source;
			}
		}

		public RendalorTreeViewModelIsCheckEventArgs(RendalorTreeViewModel Source)
		{
			_source = Source;
		}
	}
}
