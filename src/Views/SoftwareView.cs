/*
 * Renders one software entry and works with ManagerViewModel.Instance to keep the tool expanders
 * collapsed across the list. A click or touch on this entry's expander toggle collapses every
 * other entry, and a press elsewhere on the entry collapses all of them. The toggle button lives
 * inside the Expander's own template, so it is looked up once the dispatcher is idle and again
 * whenever the expander becomes visible. _bound records whether the touch handler is attached.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Dymbrary.Utils;
using Manager.Core.ViewModels;
using Brushes = System.Windows.Media.Brushes;

namespace Manager.Core.Views
{
    public class SoftwareView : Control
    {
        private Expander _tool;
        private ToggleButton _toggleButton;
        /// <summary>
        /// True while OnToggleButtonOnTouchDown is attached to _toggleButton. It keeps the idle
        /// callback and the visibility handler from attaching it twice.
        /// </summary>
        private bool _bound;

        /// <summary>
        /// Typed view of the DataContext; returns null when the context is any other type.
        /// </summary>
        public SoftwareViewModel ViewModel
        {
            get { return DataContext as SoftwareViewModel; }
            set
            {
                DataContext = value;
            }
        }

        static SoftwareView()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SoftwareView), new FrameworkPropertyMetadata(typeof(SoftwareView)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _tool = Template.FindName("Tool", this) as Expander;
            _tool.IsVisibleChanged += ToolOnIsVisibleChanged;

            // Deferred to ApplicationIdle because the Expander's inner ToggleButton exists only
            // after the Expander's own template has been applied.
            _tool.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, (Action)( () => 
            {
                _toggleButton = _tool.GetChildOfType<ToggleButton>();
                if (_toggleButton != null)
                {
                    if (!_bound)
                        _toggleButton.TouchDown += OnToggleButtonOnTouchDown;
                    // Click is raised for both mouse and touch activation. It only collapses the
                    // other entries, and the toggle itself changes this entry's expansion.
                    _toggleButton.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((sender, args) =>
                    {
                        ManagerViewModel.Instance.CloseToolsExcept(ViewModel);
                    }));

                    _bound = true;
                }
            }));

            // A press whose source lies outside the expander collapses the tools of every entry,
            // including this one.
            MouseLeftButtonDown += (sender, args) =>
            {
                if (!(args.OriginalSource as Visual).IsDescendantOf(_tool))
                {
                    ManagerViewModel.Instance.CloseTools();
                }
            };

            TouchDown += (sender, args) =>
            {
                if (!(args.OriginalSource as Visual).IsDescendantOf(_tool))
                {
                    ManagerViewModel.Instance.CloseTools();
                }
            };

        }

        /// <summary>
        /// Attaches the touch handler when the expander appears, unless it is already attached.
        /// When the expander is hidden, it detaches the handler and clears _bound so the next
        /// appearance attaches it again.
        /// </summary>
        private void ToolOnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            if (_tool.IsVisible)
            {
                if (_bound)
                {
                    return;
                }

                _toggleButton = _tool.GetChildOfType<ToggleButton>();
                if (_toggleButton != null)
                {
                    _toggleButton.TouchDown += OnToggleButtonOnTouchDown;
                    _bound = true;
                }
            }
            else if (_toggleButton != null)
            {
                _toggleButton.TouchDown -= OnToggleButtonOnTouchDown;
                _bound = false;
            }
        }
        /// <summary>
        /// Collapses the other entries and flips this entry's ToolIsExpanded in the view model.
        /// </summary>
        private void OnToggleButtonOnTouchDown(object sender, TouchEventArgs args)
        {
            Console.WriteLine("OnTouchDown");
            ManagerViewModel.Instance.CloseToolsExcept(ViewModel);
            ViewModel.ToolIsExpanded = !ViewModel.ToolIsExpanded;
        }
    }
}
