/*
 * Defines the borderless, transparent manager window. The constructor fixes its size, placement
 * and chrome in code, and for a Squirrel install it queues a self-update. Because WindowStyle None
 * removes the title bar, the user drags the window by a rectangle taken from the template.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using Dymbrary.Utils;
using Manager.Core.ViewModels;

namespace Manager.Core.Views
{
    public class ManagerView : Window
    {
        #region Private attributes
        private Rectangle _hitTest;
        #endregion

        #region Private methods

        /// <summary>
        /// Points the default style key at this type, so WPF applies the ManagerView style and its
        /// template instead of the plain Window style.
        /// </summary>
        static ManagerView()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ManagerView), new FrameworkPropertyMetadata(typeof(ManagerView)));
        }

        public ManagerView()
        {
            #region Define Window

            Width = 1130;
            Height = 760;
            AllowsTransparency = true;
            Background = Brushes.Transparent;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ResizeMode = ResizeMode.CanMinimize;
            WindowStyle = WindowStyle.None;
            Title = "Manager - Gérez nos applications";

            #endregion
            
            string executableName;

            // The update runs at Render priority on the dispatcher, after the constructor returns,
            // so it does not block window creation. ManagerViewModel.Refresh makes the same check
            // and queues the same call.
            if (AutoUpdaterUtils.IsInstalledWithSquirrel(ManagerViewModel.PackageId, out executableName))
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, new Action(() => AutoUpdaterUtils.AutoUpdate(ManagerViewModel.PackageId, ManagerViewModel.DefaultDirectory, ManagerViewModel.UpdateUrl)));
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // If the template has no Rectangle named HitTest, the window simply cannot be dragged.
            _hitTest = Template.FindName("HitTest", this) as Rectangle;
            if (_hitTest != null)
            {
                // DragMove needs the left button held down, which this MouseLeftButtonDown handler
                // ensures.
                _hitTest.MouseLeftButtonDown += (sender, e) => DragMove();
            }
        }

        #endregion
    }
}
