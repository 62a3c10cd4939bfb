/*
 * Provides static UI helpers for a Windows Forms application that uses DevExpress bars and
 * editors. The static constructor runs before any helper is first used: it starts assembly
 * resolution and hooks a process-wide handler that logs unhandled exceptions and shows them in a
 * message box. A hand-written scanner colors XML text in a RichTextBox by painting selections
 * directly, tag by tag. StatusMessageType is mapped to colors and icons, which the bar-item,
 * status-label and RichTextBox message setters then apply; the bar-item setters can be marshalled
 * onto the UI thread first. Shortcut and super-tip builders, progress-bar initializers, a save
 * dialog, URL launching and a once-per-thread UI setup guarded by a ThreadStatic flag complete the
 * set.
 */
namespace PELSANIA.RALSAVEL.DMS.Presentation.Helpers {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;

    using DevExpress.LookAndFeel;
    using DevExpress.Skins;
    using DevExpress.Utils;
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors;

    using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
    using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.ApplicationLaunching;
    using PELSANIA.RALSAVEL.DMS.Common.Helpers;

    public static class UIHelper {
        #region Public Methods

        /// <summary>
        /// Runs once per AppDomain, before the first access to any UIHelper member, so the
        /// UnhandledException handler is attached exactly once however many helpers are called.
        /// </summary>
        static UIHelper() {
            AssemblyResolver.Init();

            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        }


        /// <summary>
        /// Logging and showing the message are in separate try blocks with empty catches, so a
        /// failing logger still lets the box appear, and neither failure escapes the handler. ex is
        /// null when ExceptionObject is not an Exception; String.Format then renders the null
        /// message as empty text.
        /// </summary>
        private static void CurrentDomain_UnhandledException(Object sender, UnhandledExceptionEventArgs e) {
            Exception ex = e.ExceptionObject as Exception;

            try {
                Log.WriteError("Nieobsłużony błąd: {0}", ex);
            } catch (Exception) {
            }

            try {
                const string messageBoxCaption = "Nieobsłużony błąd";
                // {0} is the newline, repeated three times, so two blank lines separate the
                // heading from the "Komunikat wyjątku:" label; the exception message follows on
                // the next line.
                String messageBoxMessage = String.Format("Wystąpił nieobsłużony błąd.{0}{0}{0}Komunikat wyjątku:{0}{1}", Environment.NewLine, ex != null ? ex.Message : null);

                LogEx.Instance.ShowMessage(messageBoxMessage, messageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            } catch (Exception) {
            }
        }

        /// <summary>
        /// These are mutable static fields, not readonly, so any change affects every later
        /// highlighting call in the process.
        /// </summary>
        private static class HighlightXmlColors {
            #region Public Variables

            public static Color HC_NODE_NAME = Color.Firebrick;
            public static Color HC_NODE_BRACKET = Color.Blue;
            public static Color HC_ATTRIBUTE_VALUE = Color.Blue;
            public static Color HC_ATTRIBUTE_NAME = Color.Red;
            public static Color HC_ATTRIBUTE_EQUAL_SIGN = Color.Blue;
            public static Color HC_COMMENT = Color.Green;
            public static Color HC_INNERTEXT = Color.Black;

            #endregion Public Variables
        }

        // Wyróżnianie składni XML {
        private enum EnumHighlightXmlStateInNodeText {
            /// <summary>
            /// Scanner states within one tag: leading whitespace, the tag name, the gap between
            /// attributes, an attribute name, and the wait for the closing quote of a value.
            /// </summary>
            BeforeNodeName,
            InNodeName,
            AfterNodeName,
            InAttributeName,
            InAttributeValue
        }

        /// <summary>
        /// Scans the box's Text tag by tag and colors each part by selecting it, then setting
        /// SelectionColor; the text itself is never changed. Trace for &lt;a x="1"&gt;t&lt;/a&gt;:
        /// tag 0..8 colors '&lt;' at 0, 'a' at 1, '=' at 4, value '1' at 6 and '&gt;' at 8. The
        /// next tag starts at 10, so the inner text 't' at 9 is painted first. Then "&lt;/" at
        /// 10..11, 'a' at 12 and '&gt;' at 13 are colored. The caret selection is left on the last
        /// colored range.
        /// </summary>
        public static void HighlightXmlInRichTextBox(this RichTextBox richTextBoxOutput) {
            String s = richTextBoxOutput.Text;
            Int32 i = 0, iStart = 0, iEnd = 0, iInnerTextStart = -1;

            // With no further '<' the method returns at once; everything already colored stays
            // colored.
            while (i < s.Length) {
                iStart = s.IndexOf('<', i);

                if (iStart < 0) {
                    return;
                }

                // iInnerTextStart holds the index of the previous tag's closing '>' and is -1
                // before the first tag. The span strictly between that '>' and this '<' gets the
                // inner-text color.
                if (iInnerTextStart > 0) {
                    richTextBoxOutput.Select(iInnerTextStart + 1, iStart - iInnerTextStart - 1);
                    richTextBoxOutput.SelectionColor = HighlightXmlColors.HC_INNERTEXT;
                }

                // An unterminated tag ends the whole scan rather than skipping ahead.
                iEnd = s.IndexOf('>', iStart + 1);

                if (iEnd < 0) {
                    return;
                }

                // Resuming after the '>' keeps the next IndexOf('<') from finding this tag again.
                // The comment branch below overrides both i and iInnerTextStart.
                i = iEnd + 1;

                iInnerTextStart = iEnd;

                // The shortest comment, "<!---->", has its first '>' six characters after '<',
                // hence the >= 6 test. The real end is then searched as "-->" from iStart + 4,
                // because a '>' inside the comment text would otherwise end it early.
                if (s[iStart + 1] == '!' && iEnd - iStart >= 6 && s.Substring(iStart + 1, 3) == "!--") {
                    // Comment XML node
                    iEnd = s.IndexOf("-->", iStart + 4);

                    // A "<!--" with no matching "-->" stops the scan.
                    if (iEnd < 0) {
                        return;
                    }

                    // i moves past the three characters of "-->", and iInnerTextStart points at
                    // its final '>', so inner-text coloring restarts after the comment.
                    i = iEnd + 3;

                    iInnerTextStart = i - 1;

                    // Here iEnd is the index of "-->", not of '>'. Comment text is colored only
                    // when the gap exceeds 6, e.g. "<!--abc-->" at index 0 has "-->" at 7.
                    if (iEnd - iStart > 6) {
                        // Now color comment text if not empty..
                        richTextBoxOutput.Select(iStart + 4, iEnd - iStart + 4);
                        richTextBoxOutput.SelectionColor = HighlightXmlColors.HC_COMMENT;
                    }

                    // Now color comment <!-- characters..
                    richTextBoxOutput.Select(iStart, 4);
                    richTextBoxOutput.SelectionColor = HighlightXmlColors.HC_NODE_BRACKET;

                    // Now color comment --> characters..
                    richTextBoxOutput.Select(iEnd, 3);
                    richTextBoxOutput.SelectionColor = HighlightXmlColors.HC_NODE_BRACKET;
                } else {
                    // Not comment XML node
                    String sNode = s.Substring(iStart + 1, iEnd - iStart - 1);

                    // inString flips on every double quote, whatever the state, so a '>' inside a
                    // value is not handled here: the tag was already cut at the first '>'.
                    Boolean inString = false;

                    // Remembers the sNode index of the opening quote, so the closing quote can
                    // color everything between the two.
                    Int32 iEndQuote = -1;

                    EnumHighlightXmlStateInNodeText state = EnumHighlightXmlStateInNodeText.BeforeNodeName;

                    Int32 nodeNameStart = 0, attributeNameStart = 0;

                    // Quote handling runs before the state switch on every character, so any
                    // quoted pair in the tag is painted with the value color even outside the
                    // InAttributeValue state.
                    for (Int32 j = 0; j < sNode.Length; j++) {
                        // String management
                        if (sNode[j] == '"') { // if I find a quote
                            inString = !inString; // am I in a string or not
                        }
                        if (inString && sNode[j] == '"') { // if I'm in the string and the character is a quote
                            iEndQuote = j; // I store it for styling the whole string
                        } else if (sNode[j] == '"') { // otherwise if I'm not in the string and it's a quote, I can output the whole string
                            // Example: for the tag <a x="1"> at iStart 0, the opening quote is at
                            // j=4 and the closing one at j=6. The selection starts at 4+0+2=6 with
                            // length 6-4-1=1, covering just the 1.
                            richTextBoxOutput.Select(iEndQuote + iStart + 2, j - iEndQuote - 1);
                            richTextBoxOutput.SelectionColor = HighlightXmlColors.HC_ATTRIBUTE_VALUE;
                        }

                        switch (state) {
                            case EnumHighlightXmlStateInNodeText.BeforeNodeName:
                                // Leading whitespace is skipped with continue, so the first
                                // non-space character becomes nodeNameStart.
                                if (Char.IsWhiteSpace(sNode, j)) {
                                    continue;
                                }
                                nodeNameStart = j;
                                state = EnumHighlightXmlStateInNodeText.InNodeName;
                                break;

                            case EnumHighlightXmlStateInNodeText.InNodeName:
                                if (Char.IsWhiteSpace(sNode, j)) {
                                    // A leading '?' or '/' is excluded from the name and painted
                                    // with the bracket instead. For <?xml v="1"?>, 'xml' is
                                    // colored as the name, "<?" as the opening bracket and "?>" as
                                    // the closing one, because the tag text also ends with '?'.
                                    var nodeNameStartOffset = nodeNameStart + ((sNode[0] == '?' || sNode[0] == '/') ? 1 : 0);
                                    var nodeNameEndOffset = ((sNode[sNode.Length - 1] == '?' || sNode[sNode.Length - 1] == '/') ? 1 : 0);

                                    // Color the node name now..
                                    richTextBoxOutput.Select(iStart + 1 + nodeNameStartOffset, j - nodeNameStartOffset);
                                    richTextBoxOutput.SelectionColor = HighlightXmlColors.HC_NODE_NAME;

                                    // Color the < and / or ?, if any..
                                    richTextBoxOutput.Select(iStart, 1 + nodeNameStartOffset);
                                    richTextBoxOutput.SelectionColor = HighlightXmlColors.HC_NODE_BRACKET;

                                    // Color the > / or ?, if any..
                                    richTextBoxOutput.Select(iEnd - nodeNameEndOffset, 1 + nodeNameEndOffset);
                                    richTextBoxOutput.SelectionColor = HighlightXmlColors.HC_NODE_BRACKET;

                                    // From here on, whitespace separates attributes; the name and
                                    // brackets are not recolored for this tag.
                                    state = EnumHighlightXmlStateInNodeText.AfterNodeName;
                                }
                                break;

                            case EnumHighlightXmlStateInNodeText.AfterNodeName:
                                if (Char.IsWhiteSpace(sNode, j)) {
                                    continue;
                                }
                                attributeNameStart = j;
                                state = EnumHighlightXmlStateInNodeText.InAttributeName;
                                break;

                            case EnumHighlightXmlStateInNodeText.InAttributeName:
                                // The attribute name ends at the first whitespace or '='. The
                                // character at that position is then painted with the equal-sign
                                // color and the state waits for a value, even when that character
                                // was a space.
                                if (Char.IsWhiteSpace(sNode, j) || sNode[j] == '=') {
                                    richTextBoxOutput.Select(attributeNameStart + iStart, j - attributeNameStart + 1);
                                    richTextBoxOutput.SelectionColor = HighlightXmlColors.HC_ATTRIBUTE_NAME;
                                    richTextBoxOutput.Select(iStart + 1 + j, 1);
                                    richTextBoxOutput.SelectionColor = HighlightXmlColors.HC_ATTRIBUTE_EQUAL_SIGN;

                                    state = EnumHighlightXmlStateInNodeText.InAttributeValue;
                                }
                                break;

                            case EnumHighlightXmlStateInNodeText.InAttributeValue:
                                // Only a quote that closes a string (inString already flipped back
                                // to false) ends the value, so the next non-space character starts
                                // a new attribute name.
                                if (sNode[j] == '"' && !inString) {
                                    state = EnumHighlightXmlStateInNodeText.AfterNodeName;
                                }
                                break;
                        }
                    }

                    // Still being in InNodeName after the loop means the tag held no whitespace,
                    // e.g. "</a>" or "<br/>". The name is then the whole sNode minus a leading and
                    // a trailing '?' or '/'. For "</a>" at iStart 10: length 2-0-1=1 colors 'a' at
                    // 12, "</" is colored at 10..11 and '>' at 13.
                    if (state == EnumHighlightXmlStateInNodeText.InNodeName) {
                        var nodeNameStartOffset = ((sNode[0] == '?' || sNode[0] == '/') ? 1 : 0);
                        var nodeNameLenghtMinusEndOffset = sNode.Length - ((sNode[sNode.Length - 1] == '?' || sNode[sNode.Length - 1] == '/') ? 1 : 0);

                        // Color the node name now..
                        richTextBoxOutput.Select(iStart + 1 + nodeNameStartOffset, nodeNameLenghtMinusEndOffset - nodeNameStartOffset);
                        richTextBoxOutput.SelectionColor = HighlightXmlColors.HC_NODE_NAME;

                        // Color the < and / or ?, if any..
                        richTextBoxOutput.Select(iStart, 1 + nodeNameStartOffset);
                        richTextBoxOutput.SelectionColor = HighlightXmlColors.HC_NODE_BRACKET;

                        // Color the > / or ?, if any..
                        richTextBoxOutput.Select(iEnd - ((sNode[sNode.Length - 1] == '?' || sNode[sNode.Length - 1] == '/') ? 1 : 0), 1 + ((sNode[sNode.Length - 1] == '?' || sNode[sNode.Length - 1] == '/') ? 1 : 0));
                        richTextBoxOutput.SelectionColor = HighlightXmlColors.HC_NODE_BRACKET;
                    }
                }
            }
        }
        // Wyróżnianie składni XML }

        public static Color GetStatusMessageForeground(StatusMessageType statusMessageType) {
            // Processing, Info and Question share black. Any value not listed throws
            // ArgumentException, which reaches callers of every SetStatusMessage and
            // SetBarItemMessage overload because they all call this first.
            switch (statusMessageType) {
                case StatusMessageType.Error:
                    return Color.Red;

                case StatusMessageType.Warning:
                    return Color.OrangeRed;

                case StatusMessageType.Processing:
                case StatusMessageType.Info:
                case StatusMessageType.Question:
                    return Color.Black;

                case StatusMessageType.Success:
                    return Color.Green;

                default:
                    throw new ArgumentException(String.Format("Unhandled statusMessageType [{0}].", statusMessageType));
            }
        }

        /// <summary>
        /// Processing uses the Information icon and Success shows no icon; unlisted values throw
        /// ArgumentException, as in the color mapping.
        /// </summary>
        public static MessageBoxIcon GetMessageBoxIcon(StatusMessageType statusMessageType) {
            switch (statusMessageType) {
                case StatusMessageType.Error:
                    return MessageBoxIcon.Error;

                case StatusMessageType.Warning:
                    return MessageBoxIcon.Warning;

                case StatusMessageType.Processing:
                case StatusMessageType.Info:
                    return MessageBoxIcon.Information;

                case StatusMessageType.Question:
                    return MessageBoxIcon.Question;

                case StatusMessageType.Success:
                    return MessageBoxIcon.None;

                default:
                    throw new ArgumentException(String.Format("Unhandled statusMessageType [{0}].", statusMessageType));
            }
        }

        /// <summary>
        /// A null item yields null, which callers can assign to mean "no shortcut"; otherwise its
        /// one or two keys are passed on.
        /// </summary>
        public static BarShortcut GetItemShortcut(MenuDocumentsOperationItem menuDocumentsOperationItem) {
            if (menuDocumentsOperationItem != null) {
                return GetItemShortcut(menuDocumentsOperationItem.ItemShortcutKey, menuDocumentsOperationItem.ItemShortcutSecondKey);
            }

            return null;
        }

        /// <summary>
        /// Returns null when the first key is null, even if a second key is given. With both keys a
        /// two-key chord is built. DisplayString is filled from ToString, so SetBarItemSuperTip
        /// finds non-empty text to show.
        /// </summary>
        public static BarShortcut GetItemShortcut(Keys? itemShortcutKey, Keys? itemShortcutSecondKey = null) {
            BarShortcut barShortcutSetStatusMessage = null;

            if (itemShortcutKey != null) {
                if (itemShortcutSecondKey != null) {
                    barShortcutSetStatusMessage = new BarShortcut(itemShortcutKey.Value, itemShortcutSecondKey.Value);
                } else {
                    barShortcutSetStatusMessage = new BarShortcut(itemShortcutKey.Value);
                }
                barShortcutSetStatusMessage.DisplayString = barShortcutSetStatusMessage.ToString();
            }

            return barShortcutSetStatusMessage;
        }

        /// <summary>
        /// When called off the UI thread, the same method is re-entered through the synchronous
        /// Invoke, where InvokeRequired is false, so the call falls through to the direct branch.
        /// The caller blocks until the tooltip is set.
        /// </summary>
        public static void SetBarItemSuperTipByInvoke(this ISynchronizeInvoke invokeControl, BarItem barItemMessage, String messageFormat, params Object[] args) {
            if (invokeControl.InvokeRequired) {
                invokeControl.Invoke(new MethodInvoker(() => SetBarItemSuperTipByInvoke(invokeControl, barItemMessage, messageFormat, args)), null);
            } else {
                barItemMessage.SetBarItemSuperTip(messageFormat, args);
            }
        }

        /// <summary>
        /// Returns false only for a null item. Otherwise it always replaces SuperTip: title =
        /// caption plus the shortcut in parentheses, body = formatted message. Each part is added
        /// only if non-empty, so both empty gives an empty tooltip. Example: caption "Zapisz" with
        /// shortcut display "Ctrl+S" gives the title "Zapisz (Ctrl+S)".
        /// </summary>
        public static Boolean SetBarItemSuperTip(this BarItem barItemMessage, String messageFormat, params Object[] args) {
            Boolean result = barItemMessage != null;

            if (result) {
                SuperToolTip superToolTip = new SuperToolTip();
                String caption = barItemMessage.Caption;

                if (barItemMessage.ItemShortcut != null && barItemMessage.ItemShortcut.Key != Keys.None) {
                    // Prefers the DisplayString set by GetItemShortcut and falls back to ToString
                    // for shortcuts built elsewhere.
                    String shortcutString = !String.IsNullOrEmpty(barItemMessage.ItemShortcut.DisplayString) ? barItemMessage.ItemShortcut.DisplayString : barItemMessage.ItemShortcut.ToString();

                    if (!String.IsNullOrEmpty(shortcutString)) {
                        caption = String.Format("{0} ({1})", caption, shortcutString);
                    }
                }

                if (!String.IsNullOrEmpty(caption)) {
                    ToolTipTitleItem superToolTipCaptionItem = new ToolTipTitleItem();
                    superToolTipCaptionItem.Text = caption;
                    superToolTip.Items.Add(superToolTipCaptionItem);
                }

                // A null format means no body line. A non-null format goes through String.Format,
                // which throws FormatException when a placeholder index exceeds the args supplied.
                String message = messageFormat != null ? String.Format(messageFormat, args) : null;

                if (!String.IsNullOrEmpty(message)) {
                    ToolTipItem superToolTipItem = new ToolTipItem();
                    superToolTipItem.Text = message;
                    superToolTip.Items.Add(superToolTipItem);
                }

                barItemMessage.SuperTip = superToolTip;
            }

            return result;
        }

        public static void ClearBarItemMessageByInvoke(this ISynchronizeInvoke invokeControl, BarItem barItemMessage) {
            // Clearing means the Info color, image index -1 and a null caption, all applied
            // through the same UI-thread marshalling as a normal message.
            invokeControl.SetBarItemMessageByInvoke(barItemMessage, StatusMessageType.Info, -1, null);
        }

        /// <summary>
        /// Same Invoke re-entry pattern as SetBarItemSuperTipByInvoke: the lambda calls back here
        /// on the UI thread and takes the else branch.
        /// </summary>
        public static void SetBarItemMessageByInvoke(this ISynchronizeInvoke invokeControl, BarItem barItemMessage, StatusMessageType statusMessageType, Int32 imageIndex, String messageFormat, params Object[] args) {
            if (invokeControl.InvokeRequired) {
                invokeControl.Invoke(new MethodInvoker(() => SetBarItemMessageByInvoke(invokeControl, barItemMessage, statusMessageType, imageIndex, messageFormat, args)), null);
            } else {
                barItemMessage.SetBarItemMessage(statusMessageType, imageIndex, messageFormat, args);
            }
        }

        /// <summary>
        /// The color is resolved before anything is assigned, so an unhandled StatusMessageType
        /// throws without touching the item. The item itself is not null-checked.
        /// </summary>
        private static void SetBarItemMessage(this BarItem barItemMessage, StatusMessageType statusMessageType, Int32 imageIndex, String messageFormat, params Object[] args) {
            barItemMessage.ItemAppearance.Normal.ForeColor = GetStatusMessageForeground(statusMessageType);
            barItemMessage.Caption = messageFormat != null ? String.Format(messageFormat, args) : null;
            barItemMessage.ImageIndex = imageIndex;
        }

        public static void SetStatusMessage(this ToolStripStatusLabel toolStripStatusLabel, StatusMessageType statusMessageType, String messageFormat, params Object[] args) {
            toolStripStatusLabel.ForeColor = GetStatusMessageForeground(statusMessageType);
            // A null format clears the label text; otherwise args are applied with String.Format.
            toolStripStatusLabel.Text = messageFormat != null ? String.Format(messageFormat, args) : null;
        }

        public static void SetStatusMessage(this RichTextBox richTextBoxOutput, StatusMessageType statusMessageType, String messageFormat, params Object[] args) {
            // Delegates with no parent control, so only the RichTextBox's own visibility follows
            // the text.
            richTextBoxOutput.SetStatusMessage(null, statusMessageType, messageFormat, args);
        }

        /// <summary>
        /// Visibility is derived from the resulting Text. A null format or a format that produces
        /// an empty string hides the box and the optional parent, and any non-empty message shows
        /// them.
        /// </summary>
        public static void SetStatusMessage(this RichTextBox richTextBoxOutput, Control toSetVisibleParentControl, StatusMessageType statusMessageType, String messageFormat, params Object[] args) {
            richTextBoxOutput.ForeColor = GetStatusMessageForeground(statusMessageType);
            richTextBoxOutput.Text = messageFormat != null ? String.Format(messageFormat, args) : null;

            richTextBoxOutput.SetStatusMessageControlVisible(toSetVisibleParentControl, !String.IsNullOrEmpty(richTextBoxOutput.Text));
        }

        public static void SetStatusMessageControlVisible(this RichTextBox richTextBoxOutput, Control toSetVisibleParentControl, Boolean visible) {
            richTextBoxOutput.Visible = visible;

            if (toSetVisibleParentControl != null) {
                // A null parent is allowed; only the box is toggled then.
                toSetVisibleParentControl.Visible = visible;
            }
        }

        public static void InitializeToolStripStatusLabel(ToolStripStatusLabel toolStripStatusLabel, Boolean visible, String text) {
            toolStripStatusLabel.Visible = visible;
            toolStripStatusLabel.Text = text;
        }

        /// <summary>
        /// Minimum and Maximum are assigned before Position, so the new position is judged against
        /// the new range rather than the previous one.
        /// </summary>
        public static void InitializeProgressBar(ProgressBarControl progressBarControl, Boolean visible, Int32 minimum, Int32 maximum, Int32 value, Int32 step) {
            progressBarControl.Visible = visible;
            progressBarControl.Properties.Minimum = minimum;
            progressBarControl.Properties.Maximum = maximum;
            progressBarControl.Position = value;
            progressBarControl.Properties.Step = step;
        }

        public static void InitializeProgressBar(ProgressBar progressBar, Boolean visible, Int32 minimum, Int32 maximum, Int32 value, Int32 step) {
            progressBar.Visible = visible;
            progressBar.Minimum = minimum;
            progressBar.Maximum = maximum;
            // Value is assigned after the new Minimum and Maximum, since the ProgressBar.Value
            // setter throws ArgumentOutOfRangeException for values outside that range.
            progressBar.Value = value;
            progressBar.Step = step;
        }

        /// <summary>
        /// Returns the chosen path, or null when the dialog is closed with anything other than OK;
        /// fileName only pre-fills the name box.
        /// </summary>
        public static String GetSaveXslxFilePath(String fileName) {
            SaveFileDialog saveFileDialogSelectDocumentStorageDirectory = new SaveFileDialog();
            saveFileDialogSelectDocumentStorageDirectory.Filter = "Plik Excel 2007 (lub nowszy) (*.xlsx)|*.xlsx|Wszystkie pliki (*.*)|*.*";
            saveFileDialogSelectDocumentStorageDirectory.FilterIndex = 0;
            saveFileDialogSelectDocumentStorageDirectory.RestoreDirectory = true;
            saveFileDialogSelectDocumentStorageDirectory.FileName = fileName;

            if (saveFileDialogSelectDocumentStorageDirectory.ShowDialog() != DialogResult.OK) {
                return null;
            }

            return saveFileDialogSelectDocumentStorageDirectory.FileName;
        }

        #endregion Public Methods

        #region Internal Methods

        /// <summary>
        /// Sets one extended-style bit with a bitwise OR, keeping all other ExStyle bits, and
        /// returns the same CreateParams instance it modified.
        /// </summary>
        internal static CreateParams GetDoubleBufferingCreateParams(CreateParams baseCreateParams) {
            baseCreateParams.ExStyle |= 0x02000000;

            return baseCreateParams;
        }

        #endregion Internal Methods

        #region Public Methods (system)

        internal static String GetTargetUrl(String address) {
            if (!String.IsNullOrEmpty(address) && !address.Contains(":")) {
                return String.Format("http://{0}", address);
            }

            return address;
        }

        public static String GetTargetEmailUrl(String email) {
            // Same rule as GetTargetUrl: only a non-empty value without a colon gets the "mailto:"
            // prefix.
            if (!String.IsNullOrEmpty(email) && !email.Contains(":")) {
                return String.Format("mailto:{0}", email);
            }

            return email;
        }

        /// <summary>
        /// Every failure is logged. The delegate receives {0}=newline, {1}=exception message and
        /// {2}=the address as passed in, not the prefixed URL.
        /// </summary>
        public static void OpenDefaultWebBrowser(String address, SetStatusMessageDelegate setStatusMessageDelegate) {
            try {
                System.Diagnostics.Process.Start(GetTargetUrl(address));
            } catch (System.ComponentModel.Win32Exception exception) {
                Log.WriteError(exception);

                // A Win32Exception with this ErrorCode gets the variant naming a missing default
                // browser. A Win32Exception with any other code is caught here too but only
                // logged, with no status message.
                if (exception.ErrorCode == -2147467259 && setStatusMessageDelegate != null) {
                    setStatusMessageDelegate(StatusMessageType.Error, "Błąd podczas próby otworzenia strony \"{2}\" w domyślnej przeglądarce WWW. Brak domyślnej przeglądarki w systemie.{0}{0}Komunikat wyjątku:{0}{0}{1}", Environment.NewLine, exception.Message, address);
                }
            } catch (Exception exception) {
                Log.WriteError(exception);

                if (setStatusMessageDelegate != null) {
                    setStatusMessageDelegate(StatusMessageType.Error, "Błąd podczas próby otworzenia strony \"{2}\" w domyślnej przeglądarce WWW.{0}{0}Komunikat wyjątku:{0}{0}{1}", Environment.NewLine, exception.Message, address);
                }
            }
        }

        /// <summary>
        /// Unlike OpenDefaultWebBrowser, the url is started exactly as given, with no prefix added.
        /// Every exception type gets the same logged error and status message.
        /// </summary>
        public static void ProcessStart(String url, SetStatusMessageDelegate setStatusMessageDelegate) {
            try {
                System.Diagnostics.Process.Start(url);
            } catch (Exception exception) {
                Log.WriteError(exception);

                if (setStatusMessageDelegate != null) {
                    setStatusMessageDelegate(StatusMessageType.Error, "Błąd podczas próby otworzenia \"{2}\". Brak domyślnej akcji w systemie.{0}{0}Komunikat wyjątku:{0}{0}{1}", Environment.NewLine, exception.Message, url);
                }
            }
        }

        /// <summary>
        /// Each thread sees its own copy of this flag, and every thread starts with false, so the
        /// setup below runs once per thread rather than once per process.
        /// </summary>
        [ThreadStatic]
        private static Boolean initalizeUIAfterApplicationLaunchForCurrentThreadExecuted = false;

        /// <summary>
        /// The flag is set only after the skin has been applied. If any earlier step throws, the
        /// exception is logged, the flag stays false and the next call on the same thread retries
        /// the whole sequence.
        /// </summary>
        public static void InitalizeUIAfterApplicationLaunchForCurrentThread(Boolean fromDllExportedStaticConstructor) {
            if (!initalizeUIAfterApplicationLaunchForCurrentThreadExecuted) {
                try {
                    Thread.CurrentThread.SetCultures();

                    Application.EnableVisualStyles();
                    // Application.SetCompatibleTextRenderingDefault throws
                    // InvalidOperationException once any window exists, so it has its own try: the
                    // failure is logged and the skin setup still runs.
                    try {
                        Application.SetCompatibleTextRenderingDefault(false);
                    } catch (Exception exception) {
                        LogEx.Instance.LogError(exception, "DEBUGGING Win32Test - Application.SetCompatibleTextRenderingDefault(false) - exception (You can only call this method before the first window is created by your Windows Forms application)");
                    }

                    SkinManager.EnableFormSkins();
                    UserLookAndFeel.Default.SetSkinStyle(ApplicationLauncherVeryAdvancedOption.DefaultSkinName);

                    // Set last inside the try, so a thread counts as initialized only after every
                    // step above has succeeded.
                    initalizeUIAfterApplicationLaunchForCurrentThreadExecuted = true;

                    LogEx.Instance.LogDebug("DEBUGGING Win32Test - UIHelper.InitalizeUIAfterApplicationLaunchForCurrentThread({0}) - successful", fromDllExportedStaticConstructor);
                } catch (Exception exception) {
                    LogEx.Instance.LogError(exception, "DEBUGGING Win32Test - UIHelper.InitalizeUIAfterApplicationLaunchForCurrentThread({0}) - exception", fromDllExportedStaticConstructor);
                }
            }
        }

        #endregion Public Methods (system)
    }
}
