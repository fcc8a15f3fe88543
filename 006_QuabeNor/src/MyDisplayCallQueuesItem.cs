/*
 * Presents one telephone call queue as a drop target and drag source. Dropping a call connection
 * onto the item asks for that call to be sent to the queue's device number. Pressing the left
 * button and moving over the item publishes the queue's first waiting call through the messenger.
 * Both handlers log any exception instead of letting it escape.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telvirex.TWS.GenericClass;
using TWS_Logger;
using TWS_Models;
using TWS_Models.Messenger;
using DaldaLia.ViewModels.Main;

namespace QuabeNor
{
    /// <summary>
    ///     Mini affichage d'une file d'attente téléphonique
    /// </summary>
    public class MyDisplayCallQueuesItem : ContentControl
    {
        #region Properties

        /// <summary>
        /// Drops read the target number from PhoneQueue.PhoneQueue.Device.Number. Mouse moves read
        /// waiting contacts from DataContext instead, so both are expected to hold the same queue.
        /// </summary>
        public static readonly DependencyProperty PhoneQueueProperty = DependencyProperty.Register("PhoneQueue", typeof(CPhoneQueueExt), typeof(MyDisplayCallQueuesItem), new UIPropertyMetadata(null));
        public CPhoneQueueExt PhoneQueue { get => (CPhoneQueueExt)GetValue(PhoneQueueProperty); set => SetValue(PhoneQueueProperty, value); }

        public static readonly DependencyProperty CommandExternaliseProperty = DependencyProperty.Register("CommandExternalise", typeof(ICommand), typeof(MyDisplayCallQueuesItem), null);
        public ICommand CommandExternalise { get => (ICommand)GetValue(CommandExternaliseProperty); set => SetValue(CommandExternaliseProperty, value); }

        public static readonly DependencyProperty CommandInternaliseProperty = DependencyProperty.Register("CommandInternalise", typeof(ICommand), typeof(MyDisplayCallQueuesItem), null);
        public ICommand CommandInternalise { get => (ICommand)GetValue(CommandInternaliseProperty); set => SetValue(CommandInternaliseProperty, value); }

        public static readonly DependencyProperty RotateAngleProperty = DependencyProperty.Register("RotateAngle", typeof(double), typeof(MyDisplayCallQueuesItem), new UIPropertyMetadata(0.0));
        public double RotateAngle { get => (double)GetValue(RotateAngleProperty); set => SetValue(RotateAngleProperty, value); }

        #endregion Properties

        public MyDisplayCallQueuesItem()
        {
            // AllowDrop must be true, or WPF never raises Drop on this element.
            AllowDrop = true;
            Drop += MyDisplayCallQueuesItem_Drop;
            MouseMove += MyDisplayCallQueuesItem_MouseMove;
        }

        #region Event

        private void MyDisplayCallQueuesItem_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // Runs on every mouse move while the left button is held, not only on the first
                // press.
                if (sender != null && e.LeftButton == MouseButtonState.Pressed)
                {
                    // The direct cast throws if DataContext is not a CPhoneQueueExt. The catch
                    // below logs that case.
                    ObservableCollection<CQueueWaitingContacts> cQueueWaitingContacts = ((CPhoneQueueExt)DataContext).WaitingContacts;
                    // An empty or null list, or a null first entry, goes to the debug log instead
                    // of sending.
                    if (cQueueWaitingContacts != null && cQueueWaitingContacts.Count > 0 && cQueueWaitingContacts[0] != null)
                    {
                        // Only the head of the queue (index 0) is published. Its Connection is the
                        // payload of the RELATIONCALL_SEARCHONCALLINCALLQUEUE message.
                        CMessengerManager.RELATIONCALL_SEARCHONCALLINCALLQUEUE.Send(cQueueWaitingContacts[0].Connection);
                    }
                    else
                    {
                        CLogger.Debug("Mouse.Pressed WaitingContacts EMPTY");
                    }
                }
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        private void MyDisplayCallQueuesItem_Drop(object sender, DragEventArgs e)
        {
            try
            {
                if (e.Data.GetData(typeof(CGenericConnection)) is CGenericConnection cGenericConnection)
                {
                    // Tries a plain connection first, so data that carries both formats is treated
                    // as a plain connection.
                    cGenericConnection.DropActionCall(CActions.Instance.Command_ActionCall, PhoneQueue.PhoneQueue.Device.Number);
                }
                else if (e.Data.GetData(typeof(CGenericQueueConnection)) is CGenericQueueConnection cGenericQConnection && PhoneQueue.PhoneQueue.Device.Number != cGenericQConnection.m_deviceNumber)
                {
                    // Reached only when the dragged queue connection belongs to a different device
                    // number. Dropping a queued call back onto its own queue does nothing.
                    cGenericQConnection.DropActionCall(CActions.Instance.Command_ActionCall, PhoneQueue.PhoneQueue.Device.Number);
                }
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        #endregion Event
    }
}
