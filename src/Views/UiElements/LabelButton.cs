/*
 * A templated control that shows a label, an optional geometry, a hover brush and a corner radius.
 * Mouse events on the template's Border drive its TouchState visual states. Entering moves to
 * Over, pressing the left button moves to Press, and releasing or leaving returns to Default, so
 * after a release the state is Default even while the pointer is still over the control. The
 * dependency properties only carry values for the template to bind; the class itself reads none of
 * them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Manager.Core.Views.UiElements
{
    /// <summary>
    /// These attributes publish the state names to tools. The GoToState calls below must use
    /// exactly these names, otherwise a transition does nothing.
    /// </summary>
    [TemplateVisualState(Name = "Default", GroupName = "TouchState")]
    [TemplateVisualState(Name = "Over", GroupName = "TouchState")]
    [TemplateVisualState(Name = "Press", GroupName = "TouchState")]
    public class LabelButton : Control
    {
        public static readonly DependencyProperty LabelContentProperty = 
            DependencyProperty.Register("LabelContent", typeof(string), typeof(LabelButton), new PropertyMetadata(null));

        public string LabelContent
        {
            get { return (string)GetValue(LabelContentProperty); }
            set { SetValue(LabelContentProperty, value); }
        }

        /// <summary>
        /// A new property, separate from the inherited Control.Foreground, typed SolidColorBrush
        /// with a null default. Its C# wrapper hides the inherited one, so setting Foreground
        /// through a LabelButton reference writes this property.
        /// </summary>
        public static readonly DependencyProperty ForegroundProperty =
            DependencyProperty.Register("Foreground", typeof(SolidColorBrush), typeof(LabelButton), new PropertyMetadata(null));

        public SolidColorBrush Foreground
        {
            get { return (SolidColorBrush)GetValue(ForegroundProperty); }
            set { SetValue(ForegroundProperty, value); }
        }

        private Border _border;

        public static readonly DependencyProperty GeometryProperty =
            DependencyProperty.Register("Geometry", typeof(StreamGeometry), typeof(LabelButton),
            new PropertyMetadata(null));

        public StreamGeometry Geometry
        {
            get { return (StreamGeometry)GetValue(GeometryProperty); }
            set { SetValue(GeometryProperty, value); }
        }

        /// <summary>
        /// The default CornerRadius has zero on every corner, which gives square corners.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
           DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(LabelButton), new PropertyMetadata(new CornerRadius()));

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        /// Hides Control.FontWeight the same way Foreground does; its default is a
        /// default-constructed FontWeight struct.
        /// </summary>
        public static readonly DependencyProperty FontWeightProperty =
            DependencyProperty.Register("FontWeight", typeof(FontWeight), typeof(LabelButton), new PropertyMetadata(new FontWeight()));

        public FontWeight FontWeight
        {
            get { return (FontWeight)GetValue(FontWeightProperty); }
            set { SetValue(FontWeightProperty, value); }
        }

        /// <summary>
        /// The only property here with a non-null default: Black is used when no hover brush is
        /// set.
        /// </summary>
        public static readonly DependencyProperty HoverBrushProperty =
            DependencyProperty.Register("HoverBrush", typeof(SolidColorBrush), typeof(LabelButton), new PropertyMetadata(Brushes.Black));

        public SolidColorBrush HoverBrush
        {
            get { return (SolidColorBrush)GetValue(HoverBrushProperty); }
            set { SetValue(HoverBrushProperty, value); }
        }

        static LabelButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LabelButton), new FrameworkPropertyMetadata(typeof(LabelButton)));
        }

        /// <summary>
        /// The handlers go on the Border named Border rather than on the control, so only mouse
        /// actions on that element change state. Without that element, the control stays in the
        /// template's starting state.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _border = Template.FindName("Border", this) as Border;
            if (_border != null)
            {
                // Passing true plays any transitions that the template's TouchState group
                // declares.
                _border.MouseLeftButtonUp += (sender, args) => { VisualStateManager.GoToState(this, "Default", true); };
                _border.MouseLeave += (sender, args) => { VisualStateManager.GoToState(this, "Default", true); };
                _border.MouseLeftButtonDown += (sender, args) => { VisualStateManager.GoToState(this, "Press", true); };
                _border.MouseEnter += (sender, args) => { VisualStateManager.GoToState(this, "Over", true); };
            }
        }
    }
}
