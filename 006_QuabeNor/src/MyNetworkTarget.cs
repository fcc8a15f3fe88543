/*
 * Log configuration control for a TCP/UDP target that exposes the IP and port as two string
 * mini-parameters for its template to bind.
 */
using System.Windows;
using QuabeNor.Components;
using TWS_Models.Interfaces;

namespace QuabeNor
{
    /// <summary>
    ///     Configuration pour une cible en transmission TCP/UDP
    /// </summary>
    public class MyNetworkTarget : MyLogConfiguration
    {
        private MyTextBox _ip;
        private MyTextBox _port;

        #region Properties

        /// <summary>
        /// Holds the target address as a string parameter. There is no default value and no
        /// validation in this control.
        /// </summary>
        public static readonly DependencyProperty IpParameterProperty = DependencyProperty.RegisterAttached("IpParameter", typeof(IMiniParameterExt<string>), typeof(MyNetworkTarget), new FrameworkPropertyMetadata(null));
        public IMiniParameterExt<string> IpParameter { get => (IMiniParameterExt<string>)GetValue(IpParameterProperty); set => SetValue(IpParameterProperty, value); }

        public static readonly DependencyProperty PortParameterProperty = DependencyProperty.RegisterAttached("PortParameter", typeof(IMiniParameterExt<string>), typeof(MyNetworkTarget), new FrameworkPropertyMetadata(null));
        public IMiniParameterExt<string> PortParameter { get => (IMiniParameterExt<string>)GetValue(PortParameterProperty); set => SetValue(PortParameterProperty, value); }

        #endregion Properties

        #region Init

        /// <summary>
        /// Only defers to the base template handling and adds nothing of its own.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        #endregion Init
    }
}
