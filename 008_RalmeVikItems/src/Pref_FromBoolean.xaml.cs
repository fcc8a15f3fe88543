/*
 * Defines a wrap-panel preference item whose constructor loads its XAML layout. It exposes three
 * string dependency properties (a title and two checkbox captions) that the markup can bind to.
 * Each property wrapper reads and writes through GetValue and SetValue.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TWS_Models_NS;
using RalmeVik.Components;

namespace RalmeVik.Items
{
    public partial class Pref_FromBoolean : Pref_WrapPanelItem
    {
        /// <summary>
        /// The property is registered without metadata, so Title returns null until something
        /// assigns it.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.RegisterAttached("Title", typeof(string), typeof(Pref_FromBoolean));
        public string Title { get { return (string)GetValue(TitleProperty); } set { SetValue(TitleProperty, value); } }

        public static readonly DependencyProperty TitleCkbx1Property = DependencyProperty.RegisterAttached("TitleCkbx1", typeof(string), typeof(Pref_FromBoolean));
        public string TitleCkbx1 { get { return (string)GetValue(TitleCkbx1Property); } set { SetValue(TitleCkbx1Property, value); } }

        public static readonly DependencyProperty TitleCkbx2Property = DependencyProperty.RegisterAttached("TitleCkbx2", typeof(string), typeof(Pref_FromBoolean));
        public string TitleCkbx2 { get { return (string)GetValue(TitleCkbx2Property); } set { SetValue(TitleCkbx2Property, value); } }

        public Pref_FromBoolean()
        {
            // The catch rethrows with plain throw, so any XAML load exception reaches the caller
            // with its original stack trace.
            try { InitializeComponent(); } catch (Exception) { throw; }
        }
    }
}
