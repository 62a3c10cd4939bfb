/*
 * Checks and prepares database access and reports the outcome in a status bar item, passing each
 * message through the given invoke control. After clearing the old message the method takes one of
 * three paths: no-server mode, which only shows the working folder; a failed configuration check,
 * which logs and shows an error; or an ensure step that may need the user to accept possible data
 * loss before access counts as granted.
 */
using System;
using System.ComponentModel;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using DevExpress.XtraBars;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Helpers
{
    public static class DataAccessHelper
    {
        #region Metody rozszerzające (siłowanie interfejsu)

        /// <summary>
        /// Weryfikuje poprawnosc parametrów połączenia z bazą danych oraz ewentualnie instaluje nową oraz propaguje zmiany na istniejącej bazie.
        /// </summary>
        /// <param name="dbAuthorization">Autoryzacja dla bazy MS SQL.</param>
        /// <param name="setParentStatusMessage">Czy ustawić komunikat w belce stanu (status bar).</param>
        /// <param name="allowEnsuringExistingSystemDatabases">Czy pozwolić na instalowanie i propagację systemowej bazy danych.</param>
        /// <param name="invokeControl">Kontrolka, na której wątku ustawiany jest komunikat.</param>
        /// <param name="barStaticItemMessage">Containter wyświetlania statusu (Status bar w oknie głównym).</param>
        /// <returns>Czy połączenie się udało.</returns>
        public static bool EnsureRepositoryAccess(MsSqlDbAuthorization dbAuthorization, bool setParentStatusMessage, bool allowEnsuringExistingSystemDatabases, ISynchronizeInvoke invokeControl, BarStaticItem barStaticItemMessage)
        {
            // Stays false unless the ensure step succeeds or the user confirms; a null
            // authorization or no-server mode therefore returns false.
            bool databaseIsAccessed = false;
            if (setParentStatusMessage)
            {
                UIHelper.ClearBarItemMessageByInvoke(invokeControl, barStaticItemMessage);
            }
            if (dbAuthorization != null)
            {
                if (dbAuthorization.IsNoServerNoDatabaseMode)
                {
                    if (setParentStatusMessage)
                    {
                        // In no-server mode the database is not touched at all; the status only
                        // shows the restricted context's root working folder path.
                        UIHelper.SetBarItemMessageByInvoke(invokeControl, barStaticItemMessage, StatusMessageType.Warning, 23, "[{0}]", dbAuthorization.RestrictedContextInstance.FullRootWorkingFolderDirectoryPath);
                    }
                }
                else
                {
                    try
                    {
                        string validateErrorMessage = dbAuthorization.GetSimpleValidateErrorMessage();
                        if (string.IsNullOrEmpty(validateErrorMessage))
                        {
                            // ensure database
                            string needToConfirmDataLoseMessage = dbAuthorization.EnsureDatabase(allowEnsuringExistingSystemDatabases);
                            // An empty message from EnsureDatabase means no confirmation is
                            // needed; a non-empty one is the text put to the user.
                            databaseIsAccessed = string.IsNullOrEmpty(needToConfirmDataLoseMessage);
                            if (!databaseIsAccessed)
                            {
                                // Access is granted only if the user answers OK; Cancel leaves the
                                // result false and no success message is set.
                                databaseIsAccessed = LogEx.Instance.ShowMessage(needToConfirmDataLoseMessage, "Potwierdzenie możliwości utraty danych", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.OK;
                            }
                            if (setParentStatusMessage)
                            {
                                if (databaseIsAccessed)
                                {
                                    UIHelper.SetBarItemMessageByInvoke(invokeControl, barStaticItemMessage, StatusMessageType.Warning, 24, "{0}", dbAuthorization.DbOptions.GetDescription(dbAuthorization.ServerAuthorization));
                                }
                            }
                        }
                        else
                        {
                            Log.WriteError("Błąd podczas weryfikacji konfiguracji połączenia z bazą danych MS SQL.{0}{0}Szczegóły:{0}{0}{1}", Environment.NewLine, validateErrorMessage);
                            // Unlike the warning messages, this error message is set whether or
                            // not setParentStatusMessage is true.
                            UIHelper.SetBarItemMessageByInvoke(invokeControl, barStaticItemMessage, StatusMessageType.Error, -1, "{0}", "Błąd podczas weryfikacji konfiguracji połączenia z bazą danych MS SQL.");
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions from validation, the ensure step or the dialog are logged
                        // twice, once as the full exception and once as a formatted message, and
                        // the method returns false.
                        Log.WriteError(ex);
                        Log.WriteError("Błąd podczas próby połączenia z bazą danych MS SQL.{0}{0}Komunikat wyjątku:{0}{0}{1}", Environment.NewLine, ex.Message);
                        UIHelper.SetBarItemMessageByInvoke(invokeControl, barStaticItemMessage, StatusMessageType.Error, -1, "{0}", "Błąd podczas próby połączenia z bazą danych MS SQL.");
                    }
                }
            }
            return databaseIsAccessed;
        }

        #endregion Metody rozszerzające (siłowanie interfejsu)
    }
}
