/*
 * Builds a WPF Grid that shows caller details for a contact, in one of three modes chosen by the
 * alerter information: a web page loaded from a URL, a tile layout built from JSON or from the
 * contact's own fields, or controls placed at coordinates read from an XML template. All three
 * paths pass text through replaceTags, which swaps "[-Tag-]" placeholders for contact, user, call
 * and server values and can blank a whole string when a placeholder has no value. The XML path
 * first prunes the template by call direction, contact directory and dialled number, under a lock
 * shared by all builders, and then turns each remaining element into a control. Buttons either
 * start a local program, split at its ".exe" or ".bat" extension, or send their target through the
 * messenger. Each call to BuildAlerterPanel uses a fresh builder, so the instance fields live for
 * one panel only.
 */
using Telvirex.TWS.GenericClass;
using GalaSoft.MvvmLight.Ioc;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using QuabeNor.Extensions;
using QuabeNor.Xaml;
using TWS_Constants;
using TWS_Database;
using TWS_Localizing;
using TWS_Logger;
using TWS_Manager;
using TWS_Models;
using TWS_Models.Enums;
using TWS_Models.Extensions;
using TWS_Models.Interfaces;
using TWS_Models.Messenger;

namespace QuabeNor.Alerter
{
    /// <summary>
    /// Holds the grid being built and two pieces of state that carry between calls within one
    /// build: the last colour name read and the command-line escaping switch.
    /// </summary>
    public class AlerterBuilder
    {
        #region Private fields

        /// <summary>
        /// Static, so the parse and pruning in getContent run one at a time across every builder
        /// instance and thread, not just within one panel.
        /// </summary>
        static readonly object _locker = new object();
        /// <summary>
        /// The grid handed back to the caller. buildAlerterPanel replaces it at the start of a
        /// build, and every build method adds children, rows or columns to whatever instance it
        /// holds at that moment.
        /// </summary>
        Grid _alerterPanelRoot = new Grid();
        /// <summary>
        /// Name from the last "color" element read in the XML template. The ColorName tag is
        /// replaced only in elements that come after that element in document order, and only once
        /// the name is non-blank.
        /// </summary>
        string _currentColorNameChoosen;
        /// <summary>
        /// While true, replaceTag escapes each substituted value as a command-line argument. It is
        /// switched on only around the replacement of program commands and switched off in a
        /// finally block, so later texts such as titles and URLs are never escaped, even when a
        /// replacement throws.
        /// </summary>
        bool _escapeCommandLineValues;

        #endregion

        #region Public methods

        /// <summary>
        /// Entry point. A new builder per call keeps _alerterPanelRoot, the colour name and the
        /// escaping switch from leaking between panels. Returns null when building fails.
        /// </summary>
        static public Grid BuildAlerterPanel(IAlerterInformation alerterInformation)
        {
            AlerterBuilder alerterBuilder = new AlerterBuilder();
            return alerterBuilder.buildAlerterPanel(alerterInformation);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Chooses the build path from AlerterMode, compared without regard to case; any unknown
        /// mode is treated as "xml". The speaker's contact is used when present, otherwise Contact
        /// is cast to CContactBase, so a Contact of another type throws and, like any failure here,
        /// is logged and becomes a null result.
        /// </summary>
        Grid buildAlerterPanel(IAlerterInformation alerterInformation)
        {
            try
            {
                CContact person = alerterInformation.Speaker?.GetContact() ?? ((CContactBase)alerterInformation.Contact).GetContact();
                CContact lastSpeaker = alerterInformation.LastSpeaker?.GetContact();

                // Starts from an empty grid, since the helpers below only ever add to it.
                _alerterPanelRoot = new Grid();

                switch (alerterInformation.AlerterMode.ToLower())
                {
                    case "url":
                        // A blank URL leaves the grid empty. Only the statement right after the if
                        // depends on it, so the Height line runs either way.
                        if (!string.IsNullOrWhiteSpace(alerterInformation.AlerterUrl))
                            buildAlerterUrl(alerterInformation.AlerterUrl, alerterInformation.CurrentTokenGuid, alerterInformation.CurrentServername, alerterInformation.OwnerUser.User, person, lastSpeaker, alerterInformation.IsLastNameFirst);
                            _alerterPanelRoot.Height = alerterInformation.Height;
                        break;
                    // This branch sets no height, so the grid takes the height of its auto rows.
                    case "tws5":
                        buildAlerterTws5(alerterInformation);
                        break;
                    case "xml":
                    default:
                        // Blank XML content leaves the grid empty; as with the url branch, the
                        // Height line runs either way.
                        if (!string.IsNullOrWhiteSpace(alerterInformation.Content))
                            buildAlerterXml(alerterInformation.Content, alerterInformation.CurrentTokenGuid, alerterInformation.CurrentServername, alerterInformation.OwnerUser.User, person, lastSpeaker, alerterInformation.IsLastNameFirst, alerterInformation.Connection);
                            _alerterPanelRoot.Height = alerterInformation.Height;
                        break;
                }

                // Width is applied in every mode.
                _alerterPanelRoot.Width = alerterInformation.Width;

                return _alerterPanelRoot;
            }
            catch (Exception err)
            {
                CLogger.Error(err);
            }

            return null;
        }

        /// <summary>
        /// Gets an alerter description, either by deserialising Content when it is valid JSON or by
        /// building one from the contact's fields. Each content item becomes a title-plus-value
        /// panel, the links add one more panel, and all of them are laid out in a grid with the
        /// requested column count (2 when Column is null). When no panel results, nothing is added
        /// and the grid stays empty.
        /// </summary>
        void buildAlerterTws5(IAlerterInformation alerterInformation)
        {
            try
            {
                CAlerter alerter = null;

                if (alerterInformation.Content.IsValidJson())
                    alerter = getAlerterFromJson(alerterInformation);
                else
                    alerter = createNewAlerter(alerterInformation);

                if (alerter != null)
                {
                    List<FrameworkElement> panels = new List<FrameworkElement>();

                    // Items whose type has no matching control come back null from getPanel and
                    // are dropped.
                    foreach (CAlerterContent alerterContent in alerter.CustomInfos)
                    {
                        StackPanel panel = getPanel(alerterContent);

                        if (panel != null)
                            panels.Add(panel);
                    }

                    StackPanel linkPanel = getLink(alerter.LinkInfos);

                    if (linkPanel != null)
                        panels.Add(linkPanel);

                    // A null SmartDisposition counts as true. buildAlerterPanelRoot sizes spans
                    // from ActualWidth and ActualHeight, and an element that was never laid out
                    // reports zero for both. So with SmartDisposition false, every panel gets one
                    // cell: width 0 against a column width of, say, 300 gives (int)(0/300)+1 = 1,
                    // and height 0 equals the minimum height 0, giving a row span of 1.
                    if (alerter.SmartDisposition == null || (alerter.SmartDisposition != null && alerter.SmartDisposition.Value == true))
                        panels.ForEach(u => u.InitialiseMeasure());

                    if (panels.Count > 0)
                        buildAlerterPanelRoot(panels, alerterInformation.Width, alerter.Column != null ? alerter.Column.Value : 2);
                }
            }
            catch (Exception err)
            {
                CLogger.Error(err);
            }
        }

        /// <summary>
        /// Deserialises the JSON and fills in its placeholders. replaceTagsJson filters and
        /// rewrites both lists in place before the alerter is returned. The contact's directory
        /// names are lower-cased once here for the directory test.
        /// </summary>
        CAlerter getAlerterFromJson(IAlerterInformation alerterInformation)
        {
            CContact person = alerterInformation.Speaker?.GetContact() ?? ((CContactBase)alerterInformation.Contact).GetContact();
            CAlerter alerter = JsonConvert.DeserializeObject<CAlerter>(alerterInformation.Content);
            string[] directoriesNames = person.MergedInfos.DirectoriesNames.Select(d => d.ToLower()).ToArray();

            replaceTagsJson(alerterInformation, person, alerter.CustomInfos, directoriesNames);
            replaceTagsJson(alerterInformation, person, alerter.LinkInfos, directoriesNames);

            return alerter;
        }

        /// <summary>
        /// Processes every item first and removes the marked ones afterwards, because removing
        /// inside the foreach would break the enumeration.
        /// </summary>
        void replaceTagsJson(IAlerterInformation alerterInformation, CContact contact, List<CAlerterContent> contents, string[] directoriesNames)
        {
            foreach (CAlerterContent alerterContent in contents)
                replaceTagsJson(alerterInformation, contact, alerterContent, directoriesNames);

            contents.RemoveAll(u => u.BeRemoved);
        }

        /// <summary>
        /// An item with a Directory list is kept only when one of its comma-separated entries,
        /// trimmed and lower-cased, is contained in one of the contact's directory names; for
        /// example "crm, ldap" matches a contact in "main ldap". There is no "none" entry here as
        /// in the XML path, so such an item is removed whenever the contact has no directories.
        /// </summary>
        void replaceTagsJson(IAlerterInformation alerterInformation, CContact contact, CAlerterContent content, string[] directoriesNames)
        {
            if (!string.IsNullOrWhiteSpace(content.Directory))
            {
                string[] contentdDirectories = content.Directory.Split(',').Select(s => s.Trim().ToLower()).ToArray();

                if (!contentdDirectories.Any(cd => directoriesNames.Any(d => d.Contains(cd))))
                {
                    content.BeRemoved = true;
                    return;
                }
            }

            // Display is replaced without escaping. Action is escaped as a command line only for
            // Process items, because for those it becomes the program and arguments started on
            // click.
            content.Display  = replaceTags(content.Display, contact, alerterInformation, content.IsEmptyIsNoMatch);
            _escapeCommandLineValues = content.InfoType == EAlerterContentType.Process;
            try
            {
                content.Action = replaceTags(content.Action, contact, alerterInformation, content.IsEmptyIsNoMatch);
            }
            finally
            {
                _escapeCommandLineValues = false;
            }

            // Rules after substitution. With IsEmptyIsNoMatch, a blank Display removes the item,
            // and so does a blank Action unless the item is a Label. Without the flag, a non-Label
            // with a blank Action is turned into a Label, so it still shows its text but offers no
            // link. Example: a Url item whose Action is "[-Url-]" for a contact with no URLs ends
            // up with an empty Action and becomes a plain label, or is removed if the flag is set.
            if (string.IsNullOrWhiteSpace(content.Display) && content.IsEmptyIsNoMatch)
                content.BeRemoved = true;

            if (string.IsNullOrWhiteSpace(content.Action) && content.IsEmptyIsNoMatch && content.InfoType != EAlerterContentType.Label)
                content.BeRemoved = true;

            if (string.IsNullOrWhiteSpace(content.Action) && content.InfoType != EAlerterContentType.Label)
                content.InfoType = EAlerterContentType.Label;
        }

        /// <summary>
        /// Convenience overload that reads the token, server name, owner user, last speaker and
        /// name order from the alerter information.
        /// </summary>
        string replaceTags(string text, CContact person, IAlerterInformation alerterInformation, bool returnEmptyIfNotAllReplaced)
        {
            return replaceTags(text, alerterInformation.CurrentTokenGuid, alerterInformation.CurrentServername, alerterInformation.OwnerUser.User, person, alerterInformation.LastSpeaker?.GetContact(), returnEmptyIfNotAllReplaced, alerterInformation.IsLastNameFirst);
        }

        /// <summary>
        /// Builds a default layout when Content is not JSON, with two columns and smart sizing.
        /// Custom fields become items with localised titles. Emails become mailto links. The
        /// owner-dependent address list becomes links that use each address's raw value. The
        /// contact's URLs go into the separate links list.
        /// </summary>
        CAlerter createNewAlerter(IAlerterInformation alerterInformation)
        {
            CContact person = alerterInformation.Speaker?.GetContact() ?? ((CContactBase)alerterInformation.Contact).GetContact();
            CAlerter alerter = new CAlerter() { SmartDisposition = true, Column = 2 };

            foreach (CContactInfo info in person.Customs)
            {
                CAlerterContent alerterContent = new CAlerterContent() { Title = localiseText(info.Label), Display = info.Value };

                alerter.CustomInfos.Add(alerterContent);
            }

            foreach (CContactInfo info in person.Emails)
            {
                // When an email, address or URL has no label, the title falls back to a bracketed
                // key that localiseText translates.
                CAlerterContent alerterContent = new CAlerterContent() { Title = info.Label ?? "[Email]", Display = info.Value, Action = "mailto:" + info.Value, InfoType = EAlerterContentType.Url };

                alerter.CustomInfos.Add(alerterContent);
            }

            foreach (CContactInfo info in person.GetAddresses(alerterInformation.OwnerUser))
            {
                CAlerterContent alerterContent = new CAlerterContent() { Title = info.Label ?? "[Address]", Display = info.Value, Action = info.RawValue, InfoType = EAlerterContentType.Url, AcceptReturn = true };

                alerter.CustomInfos.Add(alerterContent);
            }

            foreach (CContactInfo info in person.Urls)
            {
                CAlerterContent alerterContent = new CAlerterContent() { Title = info.Label ?? "[Url]", Display = info.Value, Action = info.Value, InfoType = EAlerterContentType.Url };

                alerter.LinkInfos.Add(alerterContent);
            }

            return alerter;
        }

        /// <summary>
        /// Returns a stack of the localised title and a value control, or null when the item is
        /// null or its type has no control. A Label text block is built first; a Url, Process or
        /// Outlook type then replaces it with a hyperlink, and any other type leaves element null.
        /// </summary>
        StackPanel getPanel(CAlerterContent alerterContent)
        {
            if (alerterContent != null)
            {
                string title = localiseText(alerterContent.Title);

                MyTextBlock tb_Title = new MyTextBlock()
                {
                    Text = title,
                    FontSize = 11,
                    FontFamily = XamlTools.GetResource<FontFamily>("FontLight"),
                    Margin = new Thickness(10, 10, 10, 0),
                    TextTrimming = TextTrimming.CharacterEllipsis
                };

                FrameworkElement element = null;

                if (alerterContent.InfoType == EAlerterContentType.Label)
                {
                    element = new MyTextBlock()
                    {
                        Text = alerterContent.Display,
                        FontSize = 16,
                        FontFamily = XamlTools.GetResource<FontFamily>("FontLight"),
                        Margin = new Thickness(10, 0, 10, 0),
                        TextTrimming = TextTrimming.CharacterEllipsis
                    };

                    // Wrapping is enabled only on request; otherwise long values are cut off with
                    // an ellipsis.
                    if (alerterContent.IsAcceptReturn)
                        (element as MyTextBlock).TextWrapping = TextWrapping.Wrap;
                }

                if (alerterContent.InfoType == EAlerterContentType.Url)
                {
                    element = createHyperlinkForUri(alerterContent);
                }
                else if (alerterContent.InfoType == EAlerterContentType.Process)
                {
                    element = createHyperlinkForExe(alerterContent);
                }
                else if (alerterContent.InfoType == EAlerterContentType.Outlook)
                {
                    element = createHyperlinkForOutlook(alerterContent);
                }
                
                if (element != null)
                    return new StackPanel()
                    {
                        Children = { tb_Title, element }
                    };
            }

            return null;
        }

        /// <summary>
        /// Gathers all link-type items under a single localised "Links" title. The panel and its
        /// title are created only when the first item yields a control, so an empty or Label-only
        /// list returns null rather than a header with nothing under it.
        /// </summary>
        StackPanel getLink(List<CAlerterContent> alerterContents)
        {
            if (alerterContents != null)
            {
                MyTextBlock tb_Title = new MyTextBlock()
                {
                    Text = localiseText("[Links]"),
                    FontSize = 11,
                    FontFamily = XamlTools.GetResource<FontFamily>("FontLight"),
                    Margin = new Thickness(10, 10, 10, 0),
                    TextTrimming = TextTrimming.CharacterEllipsis
                };

                StackPanel stackPanel = null;

                foreach (CAlerterContent alerterContent in alerterContents)
                {
                    FrameworkElement element = null;

                    if (alerterContent.InfoType == EAlerterContentType.Url)
                        element = createHyperlinkForUri(alerterContent);
                    else if (alerterContent.InfoType == EAlerterContentType.Process)
                        element = createHyperlinkForExe(alerterContent);
                    else if (alerterContent.InfoType == EAlerterContentType.Outlook)
                        element = createHyperlinkForOutlook(alerterContent);

                    if (element != null)
                    {
                        if (stackPanel == null)
                        {
                            stackPanel = new StackPanel();
                            stackPanel.Children.Add(tb_Title);
                        }

                        stackPanel.Children.Add(element);
                    }
                }

                return stackPanel;
            }

            return null;
        }

        /// <summary>
        /// Process items keep their command in Tag; alerterButton_Click reads it back and starts
        /// it.
        /// </summary>
        MyHyperlinkButton createHyperlinkForExe(CAlerterContent alerterContent)
        {
            MyHyperlinkButton tb_Hyperlink = new MyHyperlinkButton()
            {
                Text = alerterContent.Display,
                FontSize = 16,
                FontFamily = XamlTools.GetResource<FontFamily>("FontLight"),
                Margin = new Thickness(10, 0, 10, 0),
                Tag = alerterContent.Action
            };

            tb_Hyperlink.Click += alerterButton_Click;

            if (alerterContent.IsAcceptReturn)
                tb_Hyperlink.TextWrapping = TextWrapping.Wrap;

            return tb_Hyperlink;
        }

        /// <summary>
        /// The Tag holds the target text that alerterButtonOutlookClick forwards through the
        /// messenger.
        /// </summary>
        MyHyperlinkButton createHyperlinkForOutlook(CAlerterContent alerterContent)
        {
            MyHyperlinkButton tb_Hyperlink = new MyHyperlinkButton()
            {
                Text = alerterContent.Display,
                FontSize = 16,
                FontFamily = XamlTools.GetResource<FontFamily>("FontLight"),
                Margin = new Thickness(10, 0, 10, 0),
                Tag = alerterContent.Action
            };

            tb_Hyperlink.Click += alerterButtonOutlookClick;

            if (alerterContent.IsAcceptReturn)
                tb_Hyperlink.TextWrapping = TextWrapping.Wrap;

            return tb_Hyperlink;
        }

        /// <summary>
        /// Url items get no click handler. The link target is NavigateUri, left null when Action is
        /// blank or is not a well-formed URI, relative or absolute.
        /// </summary>
        MyHyperlinkButton createHyperlinkForUri(CAlerterContent alerterContent)
        {
            MyHyperlinkButton tb_Hyperlink = new MyHyperlinkButton()
            {
                Text = alerterContent.Display,
                FontSize = 16,
                FontFamily = XamlTools.GetResource<FontFamily>("FontLight"),
                Margin = new Thickness(10, 0, 10, 0),
                NavigateUri = !string.IsNullOrWhiteSpace(alerterContent.Action) && Uri.IsWellFormedUriString(alerterContent.Action, UriKind.RelativeOrAbsolute) ? new Uri(alerterContent.Action, UriKind.RelativeOrAbsolute) : null
            };

            if (alerterContent.IsAcceptReturn)
                tb_Hyperlink.TextWrapping = TextWrapping.Wrap;

            return tb_Hyperlink;
        }

        /// <summary>
        /// Text wrapped in square brackets is a resource key: "[Email]" becomes the localised
        /// string for the key "Email". Other text comes back trimmed, and null or blank text comes
        /// back as given.
        /// </summary>
        string localiseText(string text)
        {
            if (!string.IsNullOrWhiteSpace(text))
            {
                text = text.Trim();

                if (text.StartsWith("[") && text.EndsWith("]"))
                {
                    text = text.Remove(0, 1);
                    text = text.Remove(text.Length - 1, 1);
                    text = LangHelper.GetString(text);
                }
            }

            return text;
        }

        /// <summary>
        /// Places panels in a grid of numberColumn equal star columns and a fixed 50 auto-height
        /// rows. jaggedGrid[column][row] serves as an occupancy map, where 1 marks a taken cell.
        /// Spans come from each panel's measured size compared with one column width and with the
        /// smallest panel height.
        /// </summary>
        void buildAlerterPanelRoot(List<FrameworkElement> panels, double alerterWidth, int numberColumn)
        {
            int numberRow = 50;
            int[][] jaggedGrid = new int[numberColumn][];

            for (int i = 0; i < numberColumn; i++)
            {
                // Equal star columns split alerterWidth evenly, which is why au below is the width
                // divided by the column count.
                _alerterPanelRoot.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                jaggedGrid[i] = new int[numberRow];
            }
            
            // The 50 auto rows limit how far down panels can go.
            for (int i = 0; i < numberRow; i++)
                _alerterPanelRoot.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            
            // au is the width of one column and ah is the smallest panel height, used as the row
            // unit. panels is never empty here, because the caller only calls this with at least
            // one panel.
            var au = alerterWidth / _alerterPanelRoot.ColumnDefinitions.Count;
            var ah = panels.Min(u => u.ActualHeight);

            foreach (var panel in panels)
            {
                _alerterPanelRoot.Children.Add(panel);
                // A panel exactly one column wide takes one column; otherwise the span is the
                // whole number of columns plus one. With alerterWidth 600 and two columns, au is
                // 300: width 250 gives (int)0.83+1 = 1, width 450 gives 1+1 = 2, and width 900
                // gives 4, which is capped to 2.
                int colSpan = panel.ActualWidth == au ? 1 : (int)(panel.ActualWidth / au) + 1;
                
                if (colSpan > numberColumn)
                    colSpan = numberColumn;

                // The same rule for rows, against the smallest height: with ah 40, a panel 40 high
                // spans 1 row and one 100 high spans (int)2.5+1 = 3 rows.
                int rowSpan = panel.ActualHeight == ah ? 1 : (int)(panel.ActualHeight / ah) + 1;
                // Point.X carries the column and Point.Y the row.
                Point indexOfFreePosition = getIndexOfFreePosition(jaggedGrid, colSpan, rowSpan, numberColumn);
                Grid.SetColumn(panel, (int)indexOfFreePosition.X);
                Grid.SetRow(panel, (int)indexOfFreePosition.Y);
                Grid.SetColumnSpan(panel, colSpan);
                Grid.SetRowSpan(panel, rowSpan);

                // Marks the whole placed rectangle as taken, so later panels are placed around it.
                for(int c = 0; c < colSpan; c++)
                    for (int r = 0; r < rowSpan; r++)
                        jaggedGrid[(int)indexOfFreePosition.X + c][(int)indexOfFreePosition.Y + r] = 1;
            }
            
            _alerterPanelRoot.Margin = new Thickness(0, 0, 0, 10);
        }

        /// <summary>
        /// Scans cells in row-major order, with column = i % columnMax and row = i / columnMax;
        /// with 2 columns, i = 3 is column 1, row 1. Returns the first cell where the span fits.
        /// </summary>
        Point getIndexOfFreePosition(int[][] jaggedGrid, int numberOfColumn, int numberOfRow, int columnMax)
        {
            int total = 0;

            foreach (var u in jaggedGrid)
                total += u.Length;

            for (int i = 0; i < total; i++)
            {
                int ii = i % columnMax;
                int j = i / columnMax;

                if(checkValidPosition(jaggedGrid, ii, j, numberOfColumn, numberOfRow))
                    return new Point(ii, j);
            }

            // When no cell fits, the default Point places the panel at column 0, row 0.
            return new Point();
        }

        /// <summary>
        /// A start cell is accepted when it is free, the span stays within the column count and the
        /// rows, and the cells along the span's top row and down its left column are free.
        /// </summary>
        bool checkValidPosition(int[][] vs, int actualColumn, int actualRow, int numberOfColumn, int numberOfRow)
        {
            int columnMax = actualColumn + (numberOfColumn - 1);
            int rowMax = actualRow + (numberOfRow - 1);

            if (vs[actualColumn][actualRow] == 1)
                return false;

            // Bounds are checked before the loops, so neither loop indexes past the map.
            if (columnMax >= vs.Length || rowMax >= vs[actualColumn].Length)
                return false;

            for (int ii = actualColumn; ii <= columnMax; ii++)
                if (vs[ii][actualRow] == 1)
                    return false;

            for (int j = actualRow; j <= rowMax; j++)
                if (vs[actualColumn][j] == 1)
                    return false;

            return true;
        }

        /// <summary>
        /// URL mode. Tags are substituted without blanking, so unknown tags are simply stripped.
        /// The result is escaped with Uri.EscapeUriString and loaded into a WebBrowser that fills
        /// the grid.
        /// </summary>
        void buildAlerterUrl(string url, string tokenGuid, string servername, CContact user, CContact person, CContact lastSpeaker, bool isLastNameFirst)
        {
            url = replaceTags(url, tokenGuid, servername, user, person, lastSpeaker, false, isLastNameFirst);
            
            WebBrowser webBrowser = new WebBrowser() { Source = new Uri(Uri.EscapeUriString(url)) };
            _alerterPanelRoot.Children.Add(webBrowser);
        }

        /// <summary>
        /// Turns each element of the pruned XML template into one control, placed by margin inside
        /// the grid's single cell, so x and y act as absolute offsets and elements can overlap.
        /// Root.Descendants walks every level, so nested elements are handled like top-level ones,
        /// in document order.
        /// </summary>
        void buildAlerterXml(string content, string tokenGuid, string servername, CContact user, CContact person, CContact lastSpeaker, bool isLastNameFirst, object connection)
        {
            CLogger.Info("PersonGuid=" + (person == null ? "" : person.PersonGuid));
            // On failure getContent returns "[ERROR]", which is not XML, so the parse below throws
            // and buildAlerterPanel logs the error and returns null.
            content = getContent(content, person, connection as CGenericConnection);

            foreach (var element in System.Xml.Linq.XDocument.Parse(content).Root.Descendants())
            {
                string name = element.Name.ToString().ToLower();
                FrameworkElement frameworkElement = null;
                // Each flag is on only for the exact attribute value "1".
                bool isBold = element.Attributes().Where(a => a.Name == "bold").Select(a => a.Value).FirstOrDefault() == "1";
                bool isEmptyIfNotReplaced = element.Attributes().Where(a => a.Name == "emptyIfNoMatch").Select(a => a.Value).FirstOrDefault() == "1";

                switch (name)
                {
                    // Besides painting the background, this records the colour name used by later
                    // ColorName tags, so a color element must come before the texts that mention
                    // it.
                    case "color":
                        _currentColorNameChoosen = element.Attributes().Where(u => u.Name == "name").Select(u => u.Value).FirstOrDefault();
                        Color c = element.Attributes().Where(u => u.Name == "color").Select(u => u.Value).FirstOrDefault().ToColor();
                        _alerterPanelRoot.Background = new SolidColorBrush(c);
                        break;
                    // Text uses the element's own emptyIfNoMatch flag. The full text is also the
                    // tooltip, so a value cut off with an ellipsis can still be read.
                    case "text":
                        string text = replaceTags(element.Value, tokenGuid, servername, user, person, lastSpeaker, isEmptyIfNotReplaced, isLastNameFirst);
                        frameworkElement = new MyTextBlock();
                        (frameworkElement as MyTextBlock).Text = text?.Trim();
                        (frameworkElement as MyTextBlock).ToolTip = text?.Trim();
                        (frameworkElement as MyTextBlock).FontSize = 13;
                        (frameworkElement as MyTextBlock).Foreground = Brushes.Black;
                        (frameworkElement as MyTextBlock).TextTrimming = TextTrimming.CharacterEllipsis;
                        break;
                    case "button":
                        string url = element.Attributes().Where(a => a.Name == "url").Select(a => a.Value).FirstOrDefault();
                        string exe = element.Attributes().Where(a => a.Name == "exe").Select(a => a.Value).FirstOrDefault();
                        string outlook = element.Attributes().Where(a => a.Name == "outlook").Select(a => a.Value).FirstOrDefault();

                        // Attribute values may arrive percent-encoded. They are decoded before tag
                        // replacement, so placeholders written in encoded form are still found.
                        url = url == null ? null : Uri.UnescapeDataString(url);
                        exe = exe == null ? null : Uri.UnescapeDataString(exe);
                        outlook = outlook == null ? null : Uri.UnescapeDataString(outlook);
                        CLogger.Info("before replace URL=" + url);
                        
                        // url, exe and outlook are all replaced with blanking on, so any
                        // placeholder without a value empties that target. exe is additionally
                        // escaped as command-line arguments, and the switch is reset in finally.
                        url = replaceTags(url, tokenGuid, servername, user, person, lastSpeaker, true, isLastNameFirst);
                        _escapeCommandLineValues = true;
                        try
                        {
                            exe = replaceTags(exe, tokenGuid, servername, user, person, lastSpeaker, true, isLastNameFirst);
                        }
                        finally
                        {
                            _escapeCommandLineValues = false;
                        }
                        outlook = replaceTags(outlook, tokenGuid, servername, user, person, lastSpeaker, true, isLastNameFirst);

                        if (!string.IsNullOrWhiteSpace(url))
                        {
                            bool bValid = Uri.IsWellFormedUriString(url, UriKind.Absolute);
                            CLogger.Info("after replace URL=" + url + " / IsWellFormed=" + bValid);
                            
                            var queryStringIndex = url.IndexOf("?");

                            if (!bValid && queryStringIndex > 0 && url.Length > queryStringIndex + 1)
                                url = url.Substring(0, queryStringIndex + 1) + string.Join("&", url.Substring(queryStringIndex + 1).Split('&').Select(s => string.Join("=", s.Split('=').Select(v => WebUtility.UrlEncode(v)))));

                            bValid = Uri.IsWellFormedUriString(url, UriKind.Absolute);
                            CLogger.Info("after replace URL=" + url + " / IsWellFormed=" + bValid);
                        }

                        // The button text uses the element's own emptyIfNoMatch flag, which is the
                        // same value as isEmptyIfNotReplaced above.
                        bool eInr = element.Attributes().Where(a => a.Name == "emptyIfNoMatch").Select(a => a.Value).FirstOrDefault() == "1";
                        string title = replaceTags(element.Value, tokenGuid, servername, user, person, lastSpeaker, eInr, isLastNameFirst);

                        // Without an outlook target, the button needs a url or an exe. Tag holds
                        // the exe command that alerterButton_Click runs, and that handler does
                        // nothing when Tag is blank, so a url-only button relies on NavigateUri.
                        if (string.IsNullOrWhiteSpace(outlook))
                        {
                            if (!(string.IsNullOrWhiteSpace(url) && string.IsNullOrWhiteSpace(exe)))
                            {
                                frameworkElement = new MyHyperlinkButton();
                                (frameworkElement as MyHyperlinkButton).Text = title;
                                (frameworkElement as MyHyperlinkButton).Tag = exe;
                                (frameworkElement as MyHyperlinkButton).NavigateUri = url != null && Uri.IsWellFormedUriString(url, UriKind.RelativeOrAbsolute) ? new Uri(url, UriKind.RelativeOrAbsolute) : null;
                                (frameworkElement as MyHyperlinkButton).Click += alerterButton_Click;
                                (frameworkElement as MyHyperlinkButton).FontSize = 12;
                                (frameworkElement as MyHyperlinkButton).FontWeight = isBold ? FontWeights.Bold : FontWeights.Normal;
                                (frameworkElement as MyHyperlinkButton).TargetName = "_blank";
                                (frameworkElement as MyHyperlinkButton).Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 122, 204));
                                frameworkElement.HorizontalAlignment = HorizontalAlignment.Left;
                            }
                        }
                        else
                        {
                            // An outlook target takes precedence over url and exe.
                            frameworkElement = new MyHyperlinkButton();
                            (frameworkElement as MyHyperlinkButton).Text = title ?? "Fiche Outlook";
                            (frameworkElement as MyHyperlinkButton).Tag = outlook;
                            (frameworkElement as MyHyperlinkButton).Click += alerterButtonOutlookClick;
                            (frameworkElement as MyHyperlinkButton).FontSize = 12;
                            (frameworkElement as MyHyperlinkButton).FontWeight = isBold ? FontWeights.Bold : FontWeights.Normal;
                            (frameworkElement as MyHyperlinkButton).TargetName = "_blank";
                            (frameworkElement as MyHyperlinkButton).Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 122, 204));
                            frameworkElement.HorizontalAlignment = HorizontalAlignment.Left;
                        }
                        break;
                    case "image":
                        // The image source is the element text after tags, blanked when a tag is
                        // missing. The image appears only if the result is a well-formed URI.
                        string imageUrl = replaceTags(element.Value, tokenGuid, servername, user, person, lastSpeaker, true, isLastNameFirst);

                        if (!string.IsNullOrWhiteSpace(imageUrl) && Uri.IsWellFormedUriString(imageUrl, UriKind.RelativeOrAbsolute))
                        {
                            frameworkElement = new Image();
                            (frameworkElement as Image).Source = new BitmapImage(new Uri(imageUrl));
                        }
                        break;
                    // runList fetches the list content off the UI thread. The scroll viewer is
                    // added immediately and filled when the download finishes. Tags in this URL
                    // are stripped rather than blanking it.
                    case "list":
                        string urllist = element.Attributes().Where(a => a.Name == "url").Select(a => a.Value).FirstOrDefault();
                        urllist = urllist == null ? null : Uri.UnescapeDataString(urllist);
                        urllist = replaceTags(urllist, tokenGuid, servername, user, person, lastSpeaker, false, isLastNameFirst);

                        if (!string.IsNullOrWhiteSpace(urllist))
                        {
                            frameworkElement = new ScrollViewer();
                            ItemsControl itemsControl = new ItemsControl();
                            // The size attribute, default 12, sets the font size of the items.
                            Task.Factory.StartNew(() => runList(itemsControl, urllist, element.Attribute("size") != null ? double.Parse(element.Attribute("size").Value) : 12, isBold));
                            (frameworkElement as ScrollViewer).VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                            (frameworkElement as ScrollViewer).HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                            (frameworkElement as ScrollViewer).Content = itemsControl;

                            (frameworkElement as ScrollViewer).HorizontalAlignment = HorizontalAlignment.Stretch;
                        }
                        break;
                    default:
                        break;
                }

                // Placement shared by every created control. Alignment set here replaces the
                // Stretch chosen for lists above.
                if (frameworkElement != null)
                {
                    frameworkElement.HorizontalAlignment =
                        HorizontalAlignment.Left;
                    frameworkElement.VerticalAlignment =
                        VerticalAlignment.Top;

                    // FontFamily is set through reflection because text blocks, buttons, images
                    // and viewers do not share one declared property for it; types without the
                    // property are skipped.
                    var fontFamily = frameworkElement.GetType().GetProperty("FontFamily");

                    if(fontFamily != null)
                        fontFamily.SetValue(frameworkElement, isBold ? XamlTools.GetResource<FontFamily>("FontMedium") : XamlTools.GetResource<FontFamily>("FontBook"));

                    // The size attribute only reaches controls that derive from Control; other
                    // types keep their own font size.
                    if (element.Attribute("size") != null && frameworkElement is Control)
                        (frameworkElement as Control).FontSize = double.Parse(element.Attribute("size").Value);
                    
                    // x and y are read for every created control, so any template element that
                    // produces a control must carry both.
                    double x = double.Parse(element.Attribute("x").Value);
                    double y = double.Parse(element.Attribute("y").Value);
                    frameworkElement.Margin = new Thickness(x, y, 0, 0);

                    if (element.Attribute("width") != null)
                        frameworkElement.Width = double.Parse(element.Attribute("width").Value);

                    if (element.Attribute("height") != null)
                        frameworkElement.Height = double.Parse(element.Attribute("height").Value);

                    frameworkElement.UseLayoutRounding = true;

                    _alerterPanelRoot.Children.Add(frameworkElement);
                }
            }
        }

        /// <summary>
        /// Sends the button's Tag text, which is the substituted outlook attribute or Action, on
        /// the CMessengerManager.OUTLOOKCONTACTOPEN channel; the receiver decides what to do with
        /// it.
        /// </summary>
        private void alerterButtonOutlookClick(object sender, RoutedEventArgs e)
        {
            string url = (string)((MyHyperlinkButton)sender).Tag;
            CLogger.Info("Alerter - open Outlook contact : " + url);
            CMessengerManager.OUTLOOKCONTACTOPEN.Send(url);
        }

        /// <summary>
        /// Prepares the template: escapes ampersands, parses, drops elements by call direction,
        /// then by directory and dialled number when there is a contact. Returns the pruned XML
        /// text, or "[ERROR]" on failure.
        /// </summary>
        string getContent(string content, CContact person, CGenericConnection connection)
        {
            lock (_locker)
            {
                try
                {
                    // Every "&" is escaped first so that raw ampersands in URLs parse. Parsing
                    // decodes them and ToString escapes them again, so the second parse in
                    // buildAlerterXml yields a plain "&". A template that already contained
                    // "&amp;" ends up as the text "&amp;", which replaceValidXmlCharacters inside
                    // replaceTags turns into "&".
                    var xdoc = System.Xml.Linq.XDocument.Parse(replaceInvalidXmlCharacters(content));

                    // For a connection going OUT, elements marked direction="out" are dropped; for
                    // one going IN, those marked "in" are dropped. Without a connection, every
                    // element with direction "in", "out" or "both" goes. Elements without the
                    // attribute stay in this step, and removing an element also removes everything
                    // nested in it.
                    if (connection != null)
                    {
                        if (connection.m_connectionDirection == EConnectionDirection.OUT)
                            xdoc.Descendants().Where(e => (string)e.Attribute("direction") == "out").Remove();
                        else if (connection.m_connectionDirection == EConnectionDirection.IN)
                            xdoc.Descendants().Where(e => (string)e.Attribute("direction") == "in").Remove();
                    }
                    else
                    {
                        xdoc.Descendants().Where(e => (string)e.Attribute("direction") == "out").Remove();
                        xdoc.Descendants().Where(e => (string)e.Attribute("direction") == "in").Remove();
                        xdoc.Descendants().Where(e => (string)e.Attribute("direction") == "both").Remove();
                    }

                    // The directory and number filters run only when there is a contact; without
                    // one, elements carrying those attributes are kept.
                    if (person != null)
                    {
                        removeDirectory(person, xdoc);
                        removeCallPhone(xdoc, connection);
                    }

                    content = xdoc.ToString();

                    return content;
                }
                catch (Exception err)
                {
                    CLogger.Error(err);
                    return "[ERROR]";
                }
            }
        }

        /// <summary>
        /// Keeps an element when one of its comma-separated directory entries, trimmed and
        /// lower-cased, is a substring of one of the contact's lower-cased directory names, or when
        /// the list contains "none" and the contact has no directory. Example: directory="none"
        /// keeps the element for a contact with no directory and removes it for a contact in
        /// "sales". ToArray takes a snapshot of the matches, so removing elements inside the loop
        /// is allowed.
        /// </summary>
        void removeDirectory(CContact person, System.Xml.Linq.XDocument xdoc)
        {
            foreach (var element in xdoc.Descendants().Where(e => (string)e.Attribute("directory") != null).ToArray())
            {
                string[] contentDirectories = element.Attribute("directory").Value.Split(',').Select(s => s.Trim().ToLower()).ToArray();
                string[] directoriesNames = person.MergedInfos.DirectoriesNames.Select(d => d.ToLower()).ToArray();

                if(!contentDirectories.Any(cd => directoriesNames.Any(d => d.Contains(cd))))
                    if(!(contentDirectories.Contains("none") && directoriesNames.Length == 0))
                        element.Remove();
            }
        }

        /// <summary>
        /// Builds the list of numbers tied to the call: the called, forwarded and last redirected
        /// users and the first user. An element with a number attribute stays only if one of its
        /// comma-separated entries, trimmed and lower-cased, exactly equals one of these. With no
        /// connection, every such element is removed; with a connection but no numbers, none are.
        /// </summary>
        void removeCallPhone(System.Xml.Linq.XDocument xdoc, CGenericConnection connection)
        {
            if (connection != null)
            {
                List<string> l_phones = new List<string>();

                if(connection.genericCalledUser != null)
                    l_phones.Add(connection.genericCalledUser.m_publicUserNumber);

                if (connection.genericForwardedUser != null)
                    l_phones.Add(connection.genericForwardedUser.m_publicUserNumber);

                if (connection.genericLastRedirectedUser != null)
                    l_phones.Add(connection.genericLastRedirectedUser.m_publicUserNumber);

                if (connection.m_Users != null && connection.m_Users.Length > 0)
                    l_phones.Add(connection.m_Users[0].m_publicUserNumber);

                var xelems = xdoc.Descendants().Where(e => (string)e.Attribute("number") != null).ToArray();

                if (l_phones.Count > 0 && xelems != null)
                {
                    foreach (var element in xelems)
                    {
                        if (!element.Attribute("number").Value.Split(',').Select(s => s.Trim().ToLower()).Any(cd => l_phones.Any(d => d == cd)))
                            element.Remove();
                    }
                }
            }
            else
            {
                foreach (var element in xdoc.Descendants().Where(e => (string)e.Attribute("number") != null).ToArray())
                    element.Remove();
            }
        }

        /// <summary>
        /// Only ampersands are escaped; getContent describes how the pair of helpers round-trips.
        /// </summary>
        string replaceInvalidXmlCharacters(string text)
        {
            if (text != null)
                text = text.Replace("&", "&amp;");

            return text;
        }

        /// <summary>
        /// Inverse of replaceInvalidXmlCharacters, run on text before placeholders are filled.
        /// </summary>
        string replaceValidXmlCharacters(string text)
        {
            if (text != null)
                text = text.Replace("&amp;", "&");

            return text;
        }

        /// <summary>
        /// Runs on a worker thread. Downloads url, treats a reply starting with "error" in any case
        /// as a failure to log, and expects a JSON array whose items are cast to strings. The text
        /// blocks are created on the UI thread through the dispatcher helper, because WPF elements
        /// belong to the thread that creates them. Download and parse failures are logged and leave
        /// the list empty.
        /// </summary>
        void runList(ItemsControl itemsControl, string url, double itemSize = 12, bool isBold = false)
        {
            try
            {
                WebClient wc = new WebClient();
                string json = wc.DownloadString(url);

                if (json.ToLower().StartsWith("error"))
                    throw new Exception(json);

                if (!string.IsNullOrEmpty(json))
                {
                    JArray jArray = (JArray)JsonConvert.DeserializeObject(json);

                    if (jArray != null)
                    {
                        List<FrameworkElement> list = new List<FrameworkElement>();
                        SimpleIoc.Default.GetInstance<IDispatcherHelper>().CheckBeginInvokeOnUiAsync(() =>
                        {
                            foreach (var j in jArray)
                            {
                                MyTextBlock textBlock = new MyTextBlock();
                                textBlock.Text = (string)j;
                                textBlock.ToolTip = (string)j;
                                textBlock.FontSize = itemSize;
                                textBlock.Foreground = Brushes.Black;
                                textBlock.TextWrapping = TextWrapping.Wrap;
                                textBlock.FontWeight = isBold ? FontWeights.Bold : FontWeights.Normal;

                                list.Add(textBlock);
                            }

                            // The array is assigned once, so the items control receives all items
                            // together.
                            itemsControl.ItemsSource = list.ToArray();
                        });
                    }
                }
            }
            catch (Exception err)
            {
                CLogger.Error(err);
            }
        }

        /// <summary>
        /// Splits the Tag command into program and arguments and starts it. A blank Tag does
        /// nothing, and failures are logged.
        /// </summary>
        void alerterButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string url = (string)((MyHyperlinkButton)sender).Tag;
                CLogger.Info("alerterButton_Click - open exe : " + url);

                if (!string.IsNullOrWhiteSpace(url))
                {
                    var p = extractProgramPath(url);
                    CLogger.Info("command : " + p[0]);
                    CLogger.Info("newArgs : " + p[1]);

                    Process.Start(p[0], p[1]);
                }
            }
            catch (Exception err)
            {
                CLogger.Error(err);
            }
        }

        /// <summary>
        /// Cuts the command just after the first ".exe", or after ".bat" when there is no ".exe".
        /// For example, "C:\Tools\app.exe -id 42" gives "C:\Tools\app.exe" and "-id 42", with the
        /// arguments trimmed.
        /// </summary>
        string[] extractProgramPath(string command)
        {
            try
            {
                CLogger.Info(command);
                string[] list = new string[] { ".exe", ".bat" };
                var value = getIndex(command, list);

                if (value != -1)
                {
                    string filename = command.Substring(0, value);
                    string temp = command.Substring(value, command.Length - value);
                    string returnvalue = temp.Trim();

                    return new string[] { filename, returnvalue };
                }
            }
            catch (Exception err)
            {
                CLogger.Error(err);
            }

            return null;
        }

        /// <summary>
        /// Returns the index just past ext[i] in command, so Substring up to it keeps the
        /// extension.
        /// </summary>
        int getIndex(string command, string[] ext, int i = 0)
        {
            int index = command.IndexOf(ext[i], 0);

            if (index != -1)
                index = index + ext[i].Length;

            // i is advanced before the recursive call, so the next extension in the list is tried.
            if (index == -1)
                index = getIndex(command, ext, i = i + 1);

            return index;
        }

        /// <summary>
        /// Fills placeholders of the form "[-Tag-]" from the contact, the owner user (tags starting
        /// with My), the call's generic user and last speaker, and the server name. With
        /// returnEmptyIfNotAllReplaced, a known tag whose value is blank empties the whole result,
        /// and so does any tag still left at the end; otherwise blank values become empty and
        /// leftover tags are stripped. Contact-based tags are skipped entirely when person is null.
        /// Errors are logged, and the text as processed so far is returned.
        /// </summary>
        string replaceTags(string text, string TokenGuid, string servername, CContact user, CContact person, CContact lastSpeaker, bool returnEmptyIfNotAllReplaced, bool IsLastNameFirst)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(text))
                    if (person != null)
                    {
                        text = replaceValidXmlCharacters(text);

                        text = replaceTag(text, "Firstname", person.Firstname, returnEmptyIfNotAllReplaced);
                        text = replaceTag(text, "Lastname", person.Lastname, returnEmptyIfNotAllReplaced);
                        text = replaceTag(text, "CompanyName", person.Company, returnEmptyIfNotAllReplaced);
                        text = replaceTag(text, "Company", person.Company, returnEmptyIfNotAllReplaced);
                        // The picture value gets "&" and the current tick count appended, so the
                        // resulting string differs on every call.
                        text = replaceTag(text, "Picture", !string.IsNullOrEmpty(person.Picture) ? person.Picture + "&" + DateTime.Now.Ticks.ToString() : null, returnEmptyIfNotAllReplaced);

                        if(!string.IsNullOrWhiteSpace(_currentColorNameChoosen))
                            text = replaceTag(text, "ColorName", _currentColorNameChoosen, returnEmptyIfNotAllReplaced);

                        // With both names null the value is " ", which counts as blank: with
                        // blanking on the whole text becomes empty, otherwise the tag becomes ""
                        // after trimming.
                        text = replaceTag(text, "DisplayName", person.Firstname + " " + person.Lastname, returnEmptyIfNotAllReplaced);

                        // Each phone tag takes the first phone whose key starts with the given
                        // word. The Professional, Gsm and Personal tags read the same keys as
                        // Work, Mobile and Home.
                        if (person.Phones != null && person.Phones.Count > 0)
                        {
                            text = replaceTag(text, "AssistantPhone", person.Phones.Where(p => p.Key != null && p.Key.StartsWith("assistant")).Select(p => p.Value).FirstOrDefault(), returnEmptyIfNotAllReplaced);
                            text = replaceTag(text, "StandardPhone", person.Phones.Where(p => p.Key != null && p.Key.StartsWith("standard")).Select(p => p.Value).FirstOrDefault(), returnEmptyIfNotAllReplaced);
                            text = replaceTag(text, "WorkPhone", person.Phones.Where(p => p.Key != null && p.Key.StartsWith("work")).Select(p => p.Value).FirstOrDefault(), returnEmptyIfNotAllReplaced);
                            text = replaceTag(text, "MobilePhone", person.Phones.Where(p => p.Key != null && p.Key.StartsWith("mobile")).Select(p => p.Value).FirstOrDefault(), returnEmptyIfNotAllReplaced);
                            text = replaceTag(text, "HomePhone", person.Phones.Where(p => p.Key != null && p.Key.StartsWith("home")).Select(p => p.Value).FirstOrDefault(), returnEmptyIfNotAllReplaced);
                            text = replaceTag(text, "ProfessionalPhone", person.Phones.Where(p => p.Key != null && p.Key.StartsWith("work")).Select(p => p.Value).FirstOrDefault(), returnEmptyIfNotAllReplaced);
                            text = replaceTag(text, "GsmPhone", person.Phones.Where(p => p.Key != null && p.Key.StartsWith("mobile")).Select(p => p.Value).FirstOrDefault(), returnEmptyIfNotAllReplaced);
                            text = replaceTag(text, "PersonalPhone", person.Phones.Where(p => p.Key != null && p.Key.StartsWith("home")).Select(p => p.Value).FirstOrDefault(), returnEmptyIfNotAllReplaced);
                        }

                        // Emails are numbered from 0 for EmailN and from 1 for MailN, so Email0
                        // and Mail1 are the same address.
                        if (person.Emails != null)
                            for (int i = 0; i < person.Emails.Count; i++)
                            {
                                text = replaceTag(text, "Email" + i, person.Emails[i].Value, returnEmptyIfNotAllReplaced);
                                text = replaceTag(text, "Mail" + (i + 1), person.Emails[i].Value, returnEmptyIfNotAllReplaced);
                            }

                        // Url with no number means the first URL, and it is replaced after the
                        // numbered ones.
                        if (person.Urls != null && person.Urls.Count > 0)
                        {
                            for (int i = 0; i < person.Urls.Count; i++)
                                text = replaceTag(text, "Url" + i, person.Urls[i].Value, returnEmptyIfNotAllReplaced);

                            text = replaceTag(text, "Url", person.Urls[0].Value, returnEmptyIfNotAllReplaced);
                        }

                        if (person.Addresses != null)
                            for (int i = 0; i < person.Addresses.Count; i++)
                                text = replaceTag(text, "Address" + i, person.Addresses[i].Value, returnEmptyIfNotAllReplaced);

                        if (person.Customs != null)
                            for (int i = 0; i < person.Customs.Count; i++)
                            {
                                text = replaceTag(text, "Custom" + i, person.Customs[i].Value, returnEmptyIfNotAllReplaced);
                                // A custom field's own label also works as a tag name; replaceTag
                                // ignores blank labels.
                                text = replaceTag(text, person.Customs[i].Label, person.Customs[i].Value, returnEmptyIfNotAllReplaced);
                                text = replaceTag(text, "Private" + i, person.Customs[i].Value, returnEmptyIfNotAllReplaced);
                            }

                        text = replaceTag(text, "UserGuid", person.Guid, returnEmptyIfNotAllReplaced);
                        text = replaceTag(text, "PersonGuid", person.PersonGuid, returnEmptyIfNotAllReplaced);
                        text = replaceTag(text, "ContactGuid", person.PersonGuid, returnEmptyIfNotAllReplaced);

                        if (user != null)
                        {
                            text = replaceTag(text, "MyFirstname", user.Firstname, returnEmptyIfNotAllReplaced);
                            text = replaceTag(text, "MyLastname", user.Lastname, returnEmptyIfNotAllReplaced);
                            text = replaceTag(text, "MyCompany", user.Company, returnEmptyIfNotAllReplaced);
                            text = replaceTag(text, "MyUserGuid", user.Guid, returnEmptyIfNotAllReplaced);
                            text = replaceTag(text, "MyPersonGuid", user.PersonGuid, returnEmptyIfNotAllReplaced);
                            text = replaceTag(text, "MyTokenGuid", TokenGuid, returnEmptyIfNotAllReplaced);

                            // User tags are filled only when the data exists. A tag left in place
                            // is handled by the leftover rule at the end.
                            if (user.Devices != null && user.Devices.Count > 0 && user.Devices[0] != null)
                                text = replaceTag(text, "MyDevice", user.Devices[0].Number, returnEmptyIfNotAllReplaced);

                            if (user.Phones != null)
                            {
                                string myGsmPhone = user.Phones.Where(p => p.Type == EContactInfoType.PHONE_MOBILE).Select(p => p.Value).FirstOrDefault();

                                if (myGsmPhone != null)
                                    text = replaceTag(text, "MyGsmPhone", myGsmPhone, returnEmptyIfNotAllReplaced);
                            }

                            if (user.Emails != null && user.Emails.Count > 0 && user.Emails[0] != null)
                                text = replaceTag(text, "MyEmail", user.Emails[0].Value, returnEmptyIfNotAllReplaced);

                            if (user.Customs != null)
                                for (int i = 0; i < user.Customs.Count; i++)
                                {
                                    text = replaceTag(text, "MyCustom" + i, user.Customs[i].Value, returnEmptyIfNotAllReplaced);
                                    text = replaceTag(text, "My" + user.Customs[i].Label, user.Customs[i].Value, returnEmptyIfNotAllReplaced);
                                    text = replaceTag(text, "MyPrivate" + i, user.Customs[i].Value, returnEmptyIfNotAllReplaced);
                                }

                            if (user.UserInfos != null)
                            {
                                text = replaceTag(text, "MyUsername", user.UserInfos.Username, returnEmptyIfNotAllReplaced);
                                text = replaceTag(text, "MyCulture", user.UserInfos.Culture, returnEmptyIfNotAllReplaced);
                            }

                            if (user.DirectoryInfos != null)
                                text = replaceTag(text, "MyExternalKey", user.DirectoryInfos.ExternalKey, returnEmptyIfNotAllReplaced);
                        }

                    }

                // Call tags need the contact to be a CGenericUser. Contact2DisplayName uses the
                // last speaker's name in the order IsLastNameFirst asks for, and falls back to the
                // speaker's number when both names are missing, since " " counts as blank.
                if (!string.IsNullOrWhiteSpace(text) && person != null)
                {
                    var genericUser = person as CGenericUser;

                    if (genericUser != null)
                    {
                        text = replaceTag(text, "PhoneNumber", genericUser.m_publicUserNumber, returnEmptyIfNotAllReplaced);

                        if (lastSpeaker != null)
                        {
                            var genericUserSpeaker = lastSpeaker as CGenericUser;

                            if (genericUserSpeaker != null)
                            {
                                string displayName = IsLastNameFirst == true ? lastSpeaker.Lastname + " " + lastSpeaker.Firstname : lastSpeaker.Firstname + " " + lastSpeaker.Lastname;
                                
                                if (string.IsNullOrWhiteSpace(displayName))
                                    displayName = genericUserSpeaker.m_publicUserNumber;

                                text = replaceTag(text, "Contact2DisplayName", displayName, returnEmptyIfNotAllReplaced);
                                text = replaceTag(text, "Contact2PhoneNumber", genericUserSpeaker.m_publicUserNumber, returnEmptyIfNotAllReplaced);
                            }  
                        }
                    }
                }

                // ServerName is filled even when there is no contact.
                text = replaceTag(text, "ServerName", servername, returnEmptyIfNotAllReplaced);

                if (!string.IsNullOrWhiteSpace(text))
                    text = text.Replace("[DivertedBy]", LangHelper.GetString("DivertedBy"));

                // Leftover check. With blanking on, any remaining "[-" together with "-]" empties
                // the text. Otherwise the regex removes each leftover tag that has no whitespace
                // inside, along with one optional parenthesis on each side: "Tel
                // ([-MobilePhone-])" for a contact with no phones becomes "Tel " and then "Tel"
                // after trimming.
                if (text != null && returnEmptyIfNotAllReplaced && text.Contains("[-") && text.Contains("-]"))
                    text = string.Empty;
                else if (text != null)
                    text = Regex.Replace(text, @"\(?" + Regex.Escape("[-") + @"[^\s]+" + Regex.Escape("-]") + @"\)?", string.Empty);

                if (text != null)
                    text = text.Trim();
            }
            catch (Exception err)
            {
                CLogger.Error(err);
            }

            return text;
        }

        /// <summary>
        /// Replaces every occurrence of "[-tag-]", ignoring case. With returnEmptyIfNotReplaced and
        /// a blank value, it returns an empty string instead of the text, which turns every later
        /// replaceTag call on that text into a no-op. Values are trimmed, and escaped as a
        /// command-line argument while _escapeCommandLineValues is on. Text without the tag, or a
        /// blank tag, comes back unchanged.
        /// </summary>
        string replaceTag(string text, string tag, string value, bool returnEmptyIfNotReplaced)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(text) && !string.IsNullOrWhiteSpace(tag) && text.Contains("[-" + tag + "-]"))
                {
                    // This is checked before trimming, so a value made only of spaces also blanks
                    // the text.
                    if (returnEmptyIfNotReplaced && string.IsNullOrWhiteSpace(value))
                        return string.Empty;

                    string pattern = Regex.Escape("[-" + tag + "-]");

                    // Without blanking, a null value simply removes the tag.
                    if (value == null)
                        value = string.Empty;

                    value = value.Trim();

                    if (_escapeCommandLineValues)
                        value = escapeCommandLineValue(value, text.IndexOf(".exe") == -1 && text.IndexOf(".bat") != -1);

                    text = Regex.Replace(text, pattern, value, RegexOptions.IgnoreCase);

                    // For PhoneNumber, a leftover "(*)" after a "*" value and an empty "()" after
                    // a blank value are dropped: "Call ([-PhoneNumber-])" with no number becomes
                    // "Call ", which replaceTags trims later.
                    if (tag == "PhoneNumber")
                    {
                        if (value == "*" && text.Contains("(*)"))
                            text = text.Replace("(*)", "");

                        if (value.Trim() == string.Empty && text.Contains("()"))
                            text = text.Replace("()", "");
                    }

                    return text;
                }

                return text;
            }
            catch (Exception err)
            {
                CLogger.Error(err);
                return text;
            }
        }

        // A batch file runs through the command interpreter, whose metacharacters are escaped with a caret too.
        string escapeCommandLineValue(string value, bool forBatchFile)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            // Backslashes are counted rather than copied until the next character shows whether
            // they come before a quote. Before a quote they are doubled and one more is added to
            // escape the quote, so a\"b becomes a\\\"b. Before any other character they are copied
            // as they were, so C:\dir stays C:\dir.
            StringBuilder sb = new StringBuilder();
            int backslashes = 0;

            foreach (char ch in value)
            {
                if (ch == '\\')
                {
                    backslashes++;
                    continue;
                }

                if (ch == '"')
                {
                    sb.Append('\\', backslashes * 2 + 1);
                    sb.Append('"');
                }
                else
                {
                    sb.Append('\\', backslashes);
                    sb.Append(ch);
                }

                backslashes = 0;
            }

            // Trailing backslashes are doubled, as they would be before a quote: C:\dir\ becomes
            // C:\dir\\.
            sb.Append('\\', backslashes * 2);

            // For a batch file, each of ^ & | < > ( ) % ! and " also gets a caret in front, so a&b
            // becomes a^&b.
            return forBatchFile ? Regex.Replace(sb.ToString(), "[\\^&|<>()%!\"]", "^$0") : sb.ToString();
        }

        #endregion
    }
}
