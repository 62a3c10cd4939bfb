/*
 * Colors XML in a RichTextBox with a hand-written tag scanner that marks tags, comments, attribute
 * names and values. It also holds WinForms and DevExpress helpers: it maps StatusMessageType to a
 * text color and a message-box icon, writes status text into bar items, tool-strip labels and rich
 * text boxes, and wraps progress bars, a save dialog, shortcuts and starting a browser or shell
 * action. The ...ByInvoke extensions move the call onto the control's owning thread and then call
 * the direct setter, which takes its color from GetStatusMessageForeground. Launch-time UI setup
 * runs at most once per thread, tracked in a thread-static flag, and the static constructor calls
 * AssemblyResolver.Init before any member is used.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.LookAndFeel;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Helpers
{
	/// <summary>
	/// Holds no instance state; its shared state is the per-thread setup flag and the nested color
	/// table.
	/// </summary>
	public static class UIHelper
    {
        /// <summary>
        /// Each thread sees its own copy, so the launch setup runs once per thread, not once per
        /// process. The false initializer runs only for the first thread, but false is also the
        /// default every other thread sees, so the effect is the same.
        /// </summary>
        [ThreadStatic]
        private static bool initalizeUIAfterApplicationLaunchForCurrentThreadExecuted = false;

        /// <summary>
        /// Runs once before the first access to any UIHelper member, so AssemblyResolver.Init comes
        /// before every helper here, the extension methods included.
        /// </summary>
        static UIHelper()
        {
            AssemblyResolver.Init();
        }

        /// <summary>
        /// Colors the highlighter applies through SelectionColor. Ranges are recolored in sequence
        /// and a later Select wins over an earlier one, which is how the brackets of a tag end up
        /// in the bracket color after its name is colored.
        /// </summary>
        private static class HighlightXmlColors
        {
            //HC means Highlight Color
            public static System.Drawing.Color HC_NODE_NAME = System.Drawing.Color.Firebrick;
            public static System.Drawing.Color HC_NODE_BRACKET = System.Drawing.Color.Blue;
            public static System.Drawing.Color HC_ATTRIBUTE_VALUE = System.Drawing.Color.Blue;
            public static System.Drawing.Color HC_ATTRIBUTE_NAME = System.Drawing.Color.Red;
            public static System.Drawing.Color HC_ATTRIBUTE_EQUAL_SIGN = System.Drawing.Color.Blue;
            public static System.Drawing.Color HC_COMMENT = System.Drawing.Color.Green;
            public static System.Drawing.Color HC_INNERTEXT = System.Drawing.Color.Black;
        }

        /// <summary>
        /// States of the per-tag scan: the character loop goes from BeforeNodeName through
        /// InNodeName to AfterNodeName, then cycles AfterNodeName, InAttributeName,
        /// InAttributeValue, AfterNodeName once for each attribute.
        /// </summary>
        enum EnumHighlightXmlStateInNodeText
        {
            /// <summary>
            /// Before node name
            /// </summary>
            BeforeNodeName,
            /// <summary>
            /// In node name
            /// </summary>
            InNodeName,
            /// <summary>
            /// After node name
            /// </summary>
            AfterNodeName,
            /// <summary>
            /// In attribute name
            /// </summary>
            InAttributeName,
            /// <summary>
            /// In attribute value
            /// </summary>
            InAttributeValue
        };

        /// <summary>
        /// Highlights xml in rich text box
        /// </summary>
        /// <param name="richTextBoxOutput"></param>
        public static void HighlightXmlInRichTextBox(this RichTextBox richTextBoxOutput)
        {
            // Positions found in this snapshot of the text are passed straight to Select, so the
            // box text must not change while the loop runs.
            string richTextBoxText = richTextBoxOutput.Text;
            int startIndex = 0;
            int indexOpenNodeBracket = 0;
            int indexCloseNodeBracket = 0;
            // -1 means no tag has been closed yet, so no inner text is colored before the first
            // tag.
            int indexLastCloseNodeBracket = -1;

            // Each pass handles one tag or comment: it colors the text since the previous '>',
            // finds this tag's end, then colors its parts. A '<' with no later '>' ends the whole
            // scan and leaves the rest uncolored.
            while (startIndex < richTextBoxText.Length)
            {
                //natchodzi nastepny wezel
                indexOpenNodeBracket = richTextBoxText.IndexOf('<', startIndex);
                if (indexOpenNodeBracket < 0)
                    return;
                // The text between the previous tag's end and this '<' is inner text. For example,
                // with <a> at 0..2 and </a> starting at 5, positions 3..4 get HC_INNERTEXT.
                if (indexLastCloseNodeBracket > 0)
                {
                    richTextBoxOutput.Select(indexLastCloseNodeBracket + 1, indexOpenNodeBracket - indexLastCloseNodeBracket - 1);
                    richTextBoxOutput.SelectionColor = UIHelper.HighlightXmlColors.HC_INNERTEXT;
                }
                indexCloseNodeBracket = richTextBoxText.IndexOf('>', indexOpenNodeBracket + 1);
                if (indexCloseNodeBracket < 0)
                    return;
                // These values are set from the first '>' and the comment branch replaces them
                // when the tag turns out to be a comment.
                startIndex = indexCloseNodeBracket + 1;
                indexLastCloseNodeBracket = indexCloseNodeBracket;
                // The distance check makes sure the span is at least as long as <!----> (its '>'
                // is 6 after '<') before the three-character prefix is compared.
                if (richTextBoxText[indexOpenNodeBracket + 1] == '!' && indexCloseNodeBracket - indexOpenNodeBracket >= 6 && richTextBoxText.Substring(indexOpenNodeBracket + 1, 3) == "!--")
                {
                    //komentarz
                    indexCloseNodeBracket = richTextBoxText.IndexOf("-->", indexOpenNodeBracket + 4);
                    // The first '>' can lie inside the comment text, so the end is searched again
                    // as --> starting after <!--. An unterminated comment stops the scan.
                    if (indexCloseNodeBracket < 0)
                        return;
                    // Scanning resumes after --> and the inner-text marker moves to that string's
                    // last '>'.
                    startIndex = indexCloseNodeBracket + 3;
                    indexLastCloseNodeBracket = startIndex - 1;
                    // For <!----> the --> starts 4 after '<', so the difference is 4, nothing lies
                    // between the markers and only the markers are colored.
                    if (indexCloseNodeBracket - indexOpenNodeBracket > 6) //w przypadku pustego komentarza
                    {
                        richTextBoxOutput.Select(indexOpenNodeBracket + 4, indexCloseNodeBracket - indexOpenNodeBracket - 4);
                        richTextBoxOutput.SelectionColor = UIHelper.HighlightXmlColors.HC_COMMENT;
                    }
                    // The <!-- and --> markers take the bracket color, applied after the comment
                    // body so they keep it.
                    richTextBoxOutput.Select(indexOpenNodeBracket, 4);
                    richTextBoxOutput.SelectionColor = UIHelper.HighlightXmlColors.HC_NODE_BRACKET;
                    richTextBoxOutput.Select(indexCloseNodeBracket, 3);
                    richTextBoxOutput.SelectionColor = UIHelper.HighlightXmlColors.HC_NODE_BRACKET;
                }
                else
                {
                    // The text strictly between '<' and '>', for example a x="1"/ for <a x="1"/>.
                    // Index i in it is position i + indexOpenNodeBracket + 1 in the box.
                    string nodeText = richTextBoxText.Substring(indexOpenNodeBracket + 1, indexCloseNodeBracket - indexOpenNodeBracket - 1);
                    // Toggled on every double quote, so it is true from an opening quote up to its
                    // closing one. Only double quotes are tracked.
                    bool attributeValueDeclaration = false;
                    int attributeValueStart = -1;
                    EnumHighlightXmlStateInNodeText highlightState = EnumHighlightXmlStateInNodeText.BeforeNodeName;
                    int nodeNameStart = 0;
                    int attributeNameStart = 0;
                    for (int iNodeText = 0; iNodeText < nodeText.Length; iNodeText++)
                    {
                        if (nodeText[iNodeText] == '"')
                            attributeValueDeclaration = !attributeValueDeclaration;
                        if (attributeValueDeclaration && nodeText[iNodeText] == '"')
                        {
                            attributeValueStart = iNodeText;
                        }
                        else
                            if (nodeText[iNodeText] == '"')
                            {
                                // A closing quote colors the characters strictly between the
                                // quotes. For <a x="1"/> at 0, the quotes are at 4 and 6 in
                                // nodeText, so Select(4 + 0 + 2, 6 - 4 - 1) colors the 1 at box
                                // position 6. The +2 is one for '<' and one to step past the
                                // opening quote.
                                richTextBoxOutput.Select(attributeValueStart + indexOpenNodeBracket + 2, iNodeText - attributeValueStart - 1);
                                richTextBoxOutput.SelectionColor = UIHelper.HighlightXmlColors.HC_ATTRIBUTE_VALUE;
                            }
                        // The quote handling above runs for every character whatever the state;
                        // the switch tracks where the tag name and each attribute name end.
                        switch (highlightState)
                        {
                            case EnumHighlightXmlStateInNodeText.BeforeNodeName:
                                // Leading whitespace before the name is skipped.
                                if (Char.IsWhiteSpace(nodeText, iNodeText))
                                    break;
                                nodeNameStart = iNodeText;
                                highlightState = EnumHighlightXmlStateInNodeText.InNodeName;
                                break;
                            case EnumHighlightXmlStateInNodeText.InNodeName:
                                if (!Char.IsWhiteSpace(nodeText, iNodeText))
                                    break;
                                // The name ends at the first whitespace. A leading '?' or '/' (as
                                // in <?xml or </a) counts as bracket, so the name starts one
                                // later. A trailing '?' or '/' widens the closing bracket to two
                                // characters, as in />.
                                int nodeBracketPosiotion = (nodeNameStart) + ((nodeText[0] == '?' || nodeText[0] == '/') ? 1 : 0);
                                int nodeBracketOffset = (nodeText[nodeText.Length - 1] == '?' || nodeText[nodeText.Length - 1] == '/') ? 1 : 0;
                                // For <a x="1"/> this is Select(1, 1) for the name a, then
                                // Select(0, 1) for '<' and Select(8, 2) for />.
                                richTextBoxOutput.Select((indexOpenNodeBracket + 1) + nodeBracketPosiotion, (iNodeText - nodeBracketPosiotion));
                                richTextBoxOutput.SelectionColor = UIHelper.HighlightXmlColors.HC_NODE_NAME;

                                richTextBoxOutput.Select(indexOpenNodeBracket, (1 + nodeBracketPosiotion));
                                richTextBoxOutput.SelectionColor = UIHelper.HighlightXmlColors.HC_NODE_BRACKET;
                                richTextBoxOutput.Select(indexCloseNodeBracket - nodeBracketOffset, 1 + nodeBracketOffset);
                                richTextBoxOutput.SelectionColor = UIHelper.HighlightXmlColors.HC_NODE_BRACKET;
                                highlightState = EnumHighlightXmlStateInNodeText.AfterNodeName;
                                break;
                            case EnumHighlightXmlStateInNodeText.AfterNodeName:
                                if (Char.IsWhiteSpace(nodeText, iNodeText))
                                    break;
                                // The first non-space after the name or after a closed value
                                // starts an attribute name.
                                attributeNameStart = iNodeText;
                                highlightState = EnumHighlightXmlStateInNodeText.InAttributeName;
                                break;
                            case EnumHighlightXmlStateInNodeText.InAttributeName:
                                // The attribute name ends at whitespace or '='. The character at
                                // iNodeText then gets the equal-sign color.
                                if (!Char.IsWhiteSpace(nodeText, iNodeText) && nodeText[iNodeText] != '=')
                                    break;
                                richTextBoxOutput.Select((attributeNameStart) + indexOpenNodeBracket, (iNodeText - attributeNameStart) + 1);
                                richTextBoxOutput.SelectionColor = UIHelper.HighlightXmlColors.HC_ATTRIBUTE_NAME;
                                richTextBoxOutput.Select((indexOpenNodeBracket + 1) + iNodeText, 1);
                                richTextBoxOutput.SelectionColor = UIHelper.HighlightXmlColors.HC_ATTRIBUTE_EQUAL_SIGN;
                                highlightState = EnumHighlightXmlStateInNodeText.InAttributeValue;
                                break;
                            // The state stays here until the closing quote clears
                            // attributeValueDeclaration, so spaces or '=' inside a value do not
                            // start a new attribute.
                            case EnumHighlightXmlStateInNodeText.InAttributeValue:
                                if (nodeText[iNodeText] == '"' && !attributeValueDeclaration)
                                    highlightState = EnumHighlightXmlStateInNodeText.AfterNodeName;
                                break;
                        }
                    }

                    // A tag with no whitespace, such as <root> or </root>, never leaves InNodeName
                    // inside the loop, so its name and brackets are colored here. For </root> at
                    // 0, nodeText is /root, the position is 1 and the offset is 0, giving
                    // Select(2, 4) for root, Select(0, 2) for </ and Select(6, 1) for >.
                    if (highlightState == EnumHighlightXmlStateInNodeText.InNodeName)
                    {
                        //pisane `dziwnie` bo metoda Select zaznacza od pozycji relatywnych
                        int nodeBracketPosiotion = (nodeText[0] == '?' || nodeText[0] == '/') ? 1 : 0;
                        int nodeBracketOffset = (nodeText[nodeText.Length - 1] == '?' || nodeText[nodeText.Length - 1] == '/') ? 1 : 0;
                        richTextBoxOutput.Select((indexOpenNodeBracket + 1) + nodeBracketPosiotion, (nodeText.Length - nodeBracketPosiotion - nodeBracketOffset));
                        richTextBoxOutput.SelectionColor = UIHelper.HighlightXmlColors.HC_NODE_NAME;

                        richTextBoxOutput.Select(indexOpenNodeBracket, (1 + nodeBracketPosiotion));
                        richTextBoxOutput.SelectionColor = UIHelper.HighlightXmlColors.HC_NODE_BRACKET;
                        richTextBoxOutput.Select(indexCloseNodeBracket - nodeBracketOffset, 1 + nodeBracketOffset);
                        richTextBoxOutput.SelectionColor = UIHelper.HighlightXmlColors.HC_NODE_BRACKET;
                    }

                }
            }
        }

        /// <summary>
        /// Info and Message share black. Any value without a case throws ArgumentException, so a
        /// new StatusMessageType member needs a case here and in GetMessageBoxIcon.
        /// </summary>
        public static System.Drawing.Color GetStatusMessageForeground(StatusMessageType statusMessageType)
        {
            switch (statusMessageType)
            {
                case StatusMessageType.Error:
                    return System.Drawing.Color.Red;
                case StatusMessageType.Warning:
                    return System.Drawing.Color.OrangeRed;
                case StatusMessageType.Info:
                case StatusMessageType.Message:
                    return System.Drawing.Color.Black;
                case StatusMessageType.Success:
                    return System.Drawing.Color.Green;
                default:
                    throw new ArgumentException(string.Format("Unhandled statusMessageType [{0}].", statusMessageType));
            }
        }

        /// <summary>
        /// Success shows no icon, and Info and Message both get Asterisk. Unhandled values throw
        /// just as in GetStatusMessageForeground.
        /// </summary>
        public static MessageBoxIcon GetMessageBoxIcon(StatusMessageType statusMessageType)
        {
            switch (statusMessageType)
            {
                case StatusMessageType.Error:
                    return MessageBoxIcon.Error;
                case StatusMessageType.Warning:
                    return MessageBoxIcon.Warning;
                case StatusMessageType.Info:
                case StatusMessageType.Message:
                    return MessageBoxIcon.Asterisk;
                case StatusMessageType.Success:
                    return MessageBoxIcon.None;
                default:
                    throw new ArgumentException(string.Format("Unhandled statusMessageType [{0}].", statusMessageType));
            }
        }

        /// <summary>
        /// A null item gives a null shortcut instead of throwing.
        /// </summary>
        public static BarShortcut GetItemShortcut(MenuDocumentsOperationItem menuDocumentsOperationItem)
        {
            if (menuDocumentsOperationItem != null)
                return GetItemShortcut(menuDocumentsOperationItem.ItemShortcutKey, menuDocumentsOperationItem.ItemShortcutSecondKey);
            else
                return null;
        }

        /// <summary>
        /// Returns null when the first key is missing, even if a second key is given. Otherwise it
        /// returns a one-key shortcut or a two-key chord.
        /// </summary>
        public static BarShortcut GetItemShortcut(Keys? itemShortcutKey, Keys? itemShortcutSecondKey)
        {
            BarShortcut itemShortcut = null;
            if (itemShortcutKey.HasValue)
            {
                itemShortcut = itemShortcutSecondKey.HasValue ? new BarShortcut(itemShortcutKey.Value, itemShortcutSecondKey.Value) : new BarShortcut(itemShortcutKey.Value);
                itemShortcut.DisplayString = itemShortcut.ToString(); //Trzeba ustwic DisplayString recznie, bo w niektorych wersjach DevExpress nie metoda ToString zwracala w rezultacie typ klawisz i jego modyfikacji (np. Control+N), a nie jak powinna znak klawisza (np. "N" dla przypadku Control+N).
            }
            return itemShortcut;
        }

        /// <summary>
        /// Off the owning thread, the method calls itself again through Invoke, which blocks until
        /// the UI thread has run it. On the owning thread InvokeRequired is false, so the tooltip
        /// is set directly.
        /// </summary>
        public static void SetBarItemSuperTipByInvoke(this System.ComponentModel.ISynchronizeInvoke invokeControl, BarItem barItemMessage, string messageFormat, params object[] args)
        {
            if (invokeControl.InvokeRequired)
                invokeControl.Invoke(new MethodInvoker(delegate { invokeControl.SetBarItemSuperTipByInvoke(barItemMessage, messageFormat, args); }), null);
            else
                barItemMessage.SetBarItemSuperTip(messageFormat, args);
        }

        /// <summary>
        /// Each call replaces the whole SuperTip with a new one holding a single item. A null
        /// format gives that item null text; otherwise args are formatted into it.
        /// </summary>
        public static void SetBarItemSuperTip(this BarItem barItemMessage, string messageFormat, params object[] args)
        {
            DevExpress.Utils.SuperToolTip superToolTipMessage = new SuperToolTip();
            ToolTipItem superToolTipMessageItem = new DevExpress.Utils.ToolTipItem();
            superToolTipMessageItem.Text = messageFormat != null ? string.Format(messageFormat, args) : null;
            superToolTipMessage.Items.Add(superToolTipMessageItem);
            barItemMessage.SuperTip = superToolTipMessage;
        }

        /// <summary>
        /// Clears the item by writing a null caption in the Message color (black) with image index
        /// -1.
        /// </summary>
        public static void ClearBarItemMessageByInvoke(this System.ComponentModel.ISynchronizeInvoke invokeControl, BarItem barItemMessage)
        {
            invokeControl.SetBarItemMessageByInvoke(barItemMessage, StatusMessageType.Message, -1, null);
        }

        /// <summary>
        /// Follows the same marshaling pattern as SetBarItemSuperTipByInvoke: re-invoke on the
        /// owning thread, then apply directly.
        /// </summary>
        public static void SetBarItemMessageByInvoke(this System.ComponentModel.ISynchronizeInvoke invokeControl, BarItem barItemMessage, StatusMessageType statusMessageType, int imageIndex, string messageFormat, params object[] args)
        {
            if (invokeControl.InvokeRequired)
                invokeControl.Invoke(new MethodInvoker(delegate { invokeControl.SetBarItemMessageByInvoke(barItemMessage, statusMessageType, imageIndex, messageFormat, args); }), null);
            else
                barItemMessage.SetBarItemMessage(statusMessageType, imageIndex, messageFormat, args);
        }

        /// <summary>
        /// Private and reached only from the non-invoking branch above, so it runs on the item's
        /// owning thread. The color is set first, so an unhandled status type throws before the
        /// caption or image changes.
        /// </summary>
        private static void SetBarItemMessage(this BarItem barItemMessage, StatusMessageType statusMessageType, int imageIndex, string messageFormat, params object[] args)
        {
            barItemMessage.ItemAppearance.Normal.ForeColor = UIHelper.GetStatusMessageForeground(statusMessageType);
            barItemMessage.Caption = messageFormat != null ? string.Format(messageFormat, args) : null;
            barItemMessage.ImageIndex = imageIndex;
        }

        public static void SetStatusMessage(this ToolStripStatusLabel toolStripStatusLabel, StatusMessageType statusMessageType, string messageFormat, params object[] args)
        {
            // The color lookup runs before the text is set, so an unhandled status type leaves the
            // old text in place.
            toolStripStatusLabel.ForeColor = UIHelper.GetStatusMessageForeground(statusMessageType);
            toolStripStatusLabel.Text = messageFormat != null ? string.Format(messageFormat, args) : null;
        }

        public static void SetStatusMessage(this RichTextBox richTextBoxOutput, StatusMessageType statusMessageType, string messageFormat, params object[] args)
        {
            richTextBoxOutput.SetStatusMessage(null, statusMessageType, messageFormat, args);
        }

        /// <summary>
        /// Visibility follows the text read back from the box: null or empty hides the box and,
        /// when given, its parent control; any text shows both.
        /// </summary>
        public static void SetStatusMessage(this RichTextBox richTextBoxOutput, Control toSetVisibleParentControl, StatusMessageType statusMessageType, string messageFormat, params object[] args)
        {
            richTextBoxOutput.ForeColor = UIHelper.GetStatusMessageForeground(statusMessageType);
            richTextBoxOutput.Text = messageFormat != null ? string.Format(messageFormat, args) : null;
            SetStatusMessageControlVisible(richTextBoxOutput, toSetVisibleParentControl, !string.IsNullOrEmpty(richTextBoxOutput.Text));
        }

        /// <summary>
        /// With a null parent only the box itself is shown or hidden.
        /// </summary>
        public static void SetStatusMessageControlVisible(this RichTextBox richTextBoxOutput, Control toSetVisibleParentControl, bool visible)
        {
            richTextBoxOutput.Visible = visible;
            if (toSetVisibleParentControl != null)
                toSetVisibleParentControl.Visible = visible;
        }

        public static void InitializeToolStripStatusLabel(ToolStripStatusLabel toolStripStatusLabel, bool visible, string text)
        {
            toolStripStatusLabel.Visible = visible;
            toolStripStatusLabel.Text = text;
        }

        /// <summary>
        /// Minimum and Maximum are set before Position so the new position is judged against the
        /// new range.
        /// </summary>
        public static void InitializeProgressBar(ProgressBarControl progressBarControl, bool visible, int minimum, int maximum, int value, int step)
        {
            progressBarControl.Visible = visible;
            progressBarControl.Properties.Minimum = minimum;
            progressBarControl.Properties.Maximum = maximum;
            progressBarControl.Position = value;
            progressBarControl.Properties.Step = step;
        }

        /// <summary>
        /// Minimum and Maximum go in before Value because the WinForms ProgressBar throws
        /// ArgumentOutOfRangeException for a value outside its current range.
        /// </summary>
        public static void InitializeProgressBar(ProgressBar progressBar, bool visible, int minimum, int maximum, int value, int step)
        {
            progressBar.Visible = visible;
            progressBar.Minimum = minimum;
            progressBar.Maximum = maximum;
            progressBar.Value = value;
            progressBar.Step = step;
        }

        /// <summary>
        /// Returns the chosen path, or null when the dialog ends with anything other than OK.
        /// fileName seeds the suggested name, and RestoreDirectory puts the current directory back
        /// after the dialog closes.
        /// </summary>
        public static string GetSaveXslxFilePath(string fileName)
        {
            var saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "Plik Excel 2007 (lub nowszy) (*.xlsx)|*.xlsx|Wszystkie pliki (*.*)|*.*";
            saveFileDialog.FilterIndex = 0;
            saveFileDialog.RestoreDirectory = true;
            saveFileDialog.FileName = fileName;
            if (saveFileDialog.ShowDialog() != DialogResult.OK)
                return null;

            return saveFileDialog.FileName;
        }

        /// <summary>
        /// Adds WS_EX_COMPOSITED to the extended style, which makes Windows paint the window and
        /// its descendants bottom to top with double buffering. The caller passes its base
        /// CreateParams and returns the result.
        /// </summary>
        internal static CreateParams GetDoubleBufferingCreateParams(CreateParams baseCreateParams)
        {
            int WS_EX_COMPOSITED = 0x02000000;
            baseCreateParams.ExStyle |= WS_EX_COMPOSITED;
            return baseCreateParams;
        }

        internal static string GetTargetUrl(string address)
        {
            return string.IsNullOrEmpty(address) || address.Contains(":") ? address : string.Format("http://{0}", address);
        }

        /// <summary>
        /// Works like GetTargetUrl but uses mailto: as the prefix; an address that already has a
        /// colon is left alone.
        /// </summary>
        public static string GetTargetEmailUrl(string email)
        {
            return string.IsNullOrEmpty(email) || email.Contains(":") ? email : string.Format("mailto:{0}", email);
        }

        /// <summary>
        /// No exception escapes: each one is logged and, when a delegate is given, reported through
        /// it.
        /// </summary>
        public static void OpenDefaultWebBrowser(string address, SetStatusMessageDelegate setStatusMessageDelegate)
        {
            try
            {
                System.Diagnostics.Process.Start(UIHelper.GetTargetUrl(address));
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                // This catch must stay before the general one. Only the error code tested below
                // produces a message; any other Win32Exception is logged only, because it never
                // reaches the general catch.
                Log.WriteError(e);
                if (e.ErrorCode == -2147467259 && setStatusMessageDelegate != null)
                {
                    //Brak domyślnej przeglądarki w systemie.
                    setStatusMessageDelegate(StatusMessageType.Error, "Błąd podczas próby otworzenia strony \"{2}\" w domyślnej przeglądarce WWW. Brak domyślnej przeglądarki w systemie.{0}{0}Komunikat wyjątku:{0}{0}{1}", System.Environment.NewLine, e.Message, address);
                }
            }
            catch (Exception e)
            {
                Log.WriteError(e);
                if (setStatusMessageDelegate != null)
                {
                    // In the format, {0} is the newline, {1} the exception message and {2} the
                    // address as the caller passed it.
                    setStatusMessageDelegate(StatusMessageType.Error, "Błąd podczas próby otworzenia strony \"{2}\" w domyślnej przeglądarce WWW.{0}{0}Komunikat wyjątku:{0}{0}{1}", System.Environment.NewLine, e.Message, address);
                }
            }
        }

        /// <summary>
        /// The url goes to Process.Start unchanged, without the scheme prefixing of
        /// OpenDefaultWebBrowser, so any target opens with its default shell action. Failures are
        /// logged and reported as in OpenDefaultWebBrowser.
        /// </summary>
        public static void ProcessStart(string url, SetStatusMessageDelegate setStatusMessageDelegate)
        {
            try
            {
                System.Diagnostics.Process.Start(url);
            }
            catch (Exception e)
            {
                Log.WriteError(e);
                if (setStatusMessageDelegate != null)
                {
                    setStatusMessageDelegate(StatusMessageType.Error, "Błąd podczas próby otworzenia \"{2}\". Brak domyślnej akcji w systemie.{0}{0}Komunikat wyjątku:{0}{0}{1}", System.Environment.NewLine, e.Message, url);
                }
            }
        }

        /// <summary>
        /// The flag is set only after the whole setup succeeds. A call with
        /// fromDllExportedStaticConstructor true, or a failed attempt, leaves it false, so a later
        /// call on the same thread tries again.
        /// </summary>
        public static void InitalizeUIAfterApplicationLaunchForCurrentThread(bool fromDllExportedStaticConstructor)
        {
            if (!initalizeUIAfterApplicationLaunchForCurrentThreadExecuted)
            {
                if (fromDllExportedStaticConstructor)
                {
                    LogEx.Instance.LogStatus("DEBUGGING Win32Test - UIHelper.InitalizeUIAfterApplicationLaunchForCurrentThread({0}) - ignored", fromDllExportedStaticConstructor);
                }
                else
                {
                    try
                    {
                        Thread.CurrentThread.SetCultures();
                        Application.EnableVisualStyles();
                        try
                        {
                            // Wrapped on its own because it throws once the application has
                            // created a window; the failure is logged and the skin setup below
                            // still runs.
                            Application.SetCompatibleTextRenderingDefault(false);
                        }
                        catch (Exception e)
                        {
                            LogEx.Instance.LogError(e, "DEBUGGING Win32Test - Application.SetCompatibleTextRenderingDefault(false) - exception (You can only call this method before the first window is created by your Windows Forms application).");
                        }
                        SkinManager.EnableFormSkins();
                        // The skin is chosen by
                        // ApplicationLauncherVeryAdvancedOption.DefaultSkinName.
                        UserLookAndFeel.Default.SetSkinStyle(ApplicationLauncherVeryAdvancedOption.DefaultSkinName);
                        initalizeUIAfterApplicationLaunchForCurrentThreadExecuted = true;
                        LogEx.Instance.LogStatus("DEBUGGING Win32Test - UIHelper.InitalizeUIAfterApplicationLaunchForCurrentThread({0}) - successful", fromDllExportedStaticConstructor);
                    }
                    catch (Exception e)
                    {
                        LogEx.Instance.LogError(e, "DEBUGGING Win32Test - UIHelper.InitalizeUIAfterApplicationLaunchForCurrentThread({0}) - exception", fromDllExportedStaticConstructor);
                    }
                }
            }
        }
	}
}
