/*
 * Builds database-mode contexts from command-line switches and checks what is derived from them
 * without a working server. This covers the SQL Server connection string and its log copy from
 * MsSqlHelper, the data-access holders that MainState creates, and the authorization built from
 * the holder's context clone. The only server contact, the folder read in the last test, must fail
 * with an exception. NullViewsFactory answers every IViewsFactory call with a default value, so
 * MainState can be built without any views.
 */
using System;
using System.Data.SqlClient;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.DataAccess.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.PermissionsDependencies.BO.DataAccess;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.DataAccess.Dictionaries;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.DataAccess.Filtering;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.ApplicationLaunching;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
using PELSANIA.RALSAVEL.DMS.Common.DbHelpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Common;
using Xunit;

namespace PELSANIA.RALSAVEL.DMS.Tests.DataAccess
{
    /// <summary>Database mode without a server: the context from the command line, its connection string and the holder the program builds.</summary>
    public class DatabaseModeTests
    {
        private const string FirstArgument = "\x01\x02";

        /// <summary>A database-mode context filled the way the program fills it at start (no server is contacted).</summary>
        public static RestrictedContext LaunchContext(params string[] switches)
        {
            var context = RestrictedContext.InstanceForThread.Clone();
            // The switches are shifted one place to the right so that args[0] is FirstArgument;
            // for example, ("/cs", "s") becomes [FirstArgument, "/cs", "s"].
            var args = new string[switches.Length + 1];
            args[0] = FirstArgument;
            switches.CopyTo(args, 1);
            string reason;
            // A refused launch fails the calling test here, with the refusal reason as the
            // message.
            Assert.True(ApplicationLauncher.CanApplicationLaunch(context, args, false, out reason), reason);
            return context;
        }

        [Fact]
        public void ServerDatabaseUserAndPasswordMakeASqlLoginConnectionString()
        {
            // /cu and /cp supply an SQL login, so the built string must have IntegratedSecurity
            // false and that user and password.
            var context = LaunchContext("/cs", "erp-sql", "/cd", "ERP_FIRMA", "/cu", "wf", "/cp", "tajne");
            Assert.False(context.IsNoServerNoDatabaseMode);

            string forLog;
            var builder = new SqlConnectionStringBuilder(MsSqlHelper.GetContextConnectionString(context, out forLog));

            Assert.Equal("erp-sql", builder.DataSource);
            Assert.Equal("ERP_FIRMA", builder.InitialCatalog);
            Assert.False(builder.IntegratedSecurity);
            Assert.Equal("wf", builder.UserID);
            Assert.Equal("tajne", builder.Password);
            // MultipleActiveResultSets and the connect timeout are not given by switches; the
            // timeout must equal MsSqlHelper.SqlConnectionTimeoutSeconds.
            Assert.True(builder.MultipleActiveResultSets);
            Assert.Equal(MsSqlHelper.SqlConnectionTimeoutSeconds, builder.ConnectTimeout);
            // forLog masks the password as '***', and the password 'tajne' must not appear in it.
            Assert.Contains("Password=***;", forLog);
            Assert.DoesNotContain("tajne", forLog);
        }

        [Fact]
        public void WithoutUserAndPasswordTheConnectionUsesIntegratedSecurity()
        {
            var context = LaunchContext("/cs", "erp-sql", "/cd", "ERP_FIRMA");

            string forLog;
            var connectionString = MsSqlHelper.GetContextConnectionString(context, out forLog);
            var builder = new SqlConnectionStringBuilder(connectionString);

            Assert.Equal("erp-sql", builder.DataSource);
            Assert.Equal("ERP_FIRMA", builder.InitialCatalog);
            Assert.True(builder.IntegratedSecurity);
            // Without /cu and /cp the user is empty; with nothing to mask, forLog equals the real
            // connection string.
            Assert.Equal("", builder.UserID);
            Assert.Equal(connectionString, forLog);

            // A TCP port after the server name is passed on with the TCP network library (a keyword the Mono SqlClient does not parse).
            Assert.StartsWith("Data Source=erp-sql,1433;Network Library=DBMSSOCN;Initial Catalog=ERP_FIRMA;Integrated Security=True;",
                MsSqlHelper.GetContextConnectionString(LaunchContext("/cs", "erp-sql:1433", "/cd", "ERP_FIRMA"), out forLog));
        }

        [Fact]
        public void DatabaseContextBuildsTheDataAccessHolderAndSharesItsAuthorization()
        {
            var context = LaunchContext("/cs", "erp-sql", "/cd", "ERP_FIRMA", "/cu", "wf", "/cp", "tajne");

            // For this server context the factory must return the data-access holder, which the
            // new MainState also keeps as its FoldersHolder.
            var holder = BaseEDeclarationDocumentFoldersHolder.GetNewInstance(MainState.GetNewInstance(context, NullViewsFactory.Create()));

            Assert.IsType<DataAccessEDeclarationDocumentFoldersHolder>(holder);
            Assert.Same(holder, holder.ParentMainState.FoldersHolder);
            Assert.IsType<DataAccessDictionariesHolder>(holder.ParentMainState.DictionariesHolder);
            Assert.IsType<DataAccessPermissionsDependenciesHolder>(holder.ParentMainState.PermissionsDependenciesHolder);
            // The dictionaries, permissions and primitive filter all come from the same DataAccess
            // family of types; EnsurePrimitiveFilter(null) must build a DataAccessPrimitiveFilter.
            Assert.True(holder.ParentMainState.CanEnsurePrimitiveFilter());
            Assert.IsType<DataAccessPrimitiveFilter>(holder.ParentMainState.EnsurePrimitiveFilter(null));

            // What the main window hands to DataAccessHelper.EnsureRepositoryAccess for the status bar.
            var authorization = MsSqlHelper.GetDbAuthorization(holder.RestrictedContextInstanceClone);
            Assert.False(authorization.IsNoServerNoDatabaseMode);
            Assert.Null(authorization.GetSimpleValidateErrorMessage());
            Assert.EndsWith("[erp-sql].[ERP_FIRMA]", authorization.DbOptions.GetDescription(authorization.ServerAuthorization));
            string forLog;
            // The authorization built from the holder's context clone must produce the same
            // connection string as the launch context, so the login reaches the holder unchanged.
            Assert.Equal(MsSqlHelper.GetContextConnectionString(context, out forLog), MsSqlHelper.GetConnectionString(authorization, out forLog));
        }

        [Fact]
        public void TheDataAccessHolderReadsItsFoldersThroughTheContextConnection()
        {
            var context = LaunchContext("/cs", "127.0.0.1", "/cd", "DMS_NO_SUCH_DATABASE", "/cu", "wf", "/cp", "tajne");
            var holder = BaseEDeclarationDocumentFoldersHolder.GetNewInstance(MainState.GetNewInstance(context, NullViewsFactory.Create()));

            // No SQL Server here: the folder list is asked of [dbo].[ZD_sp_PobierzFolderyDokumentuEDeklaracja] and the connection fails.
            var exception = Assert.ThrowsAny<Exception>(() => holder.GetRootFoldersList(false));
            Assert.Contains("MS SQL", exception.Message);
        }
    }

    /// <summary>An IViewsFactory that answers every call with the default value (the holders only keep it).</summary>
    public sealed class NullViewsFactory : RealProxy
    {
        /// <summary>
        /// The RealProxy is built for the IViewsFactory interface, so the transparent proxy can be
        /// cast to it and each of its calls arrives in Invoke.
        /// </summary>
        private NullViewsFactory() : base(typeof(IViewsFactory)) { }

        public static IViewsFactory Create()
        {
            return (IViewsFactory)new NullViewsFactory().GetTransparentProxy();
        }

        public override IMessage Invoke(IMessage message)
        {
            var call = (IMethodCallMessage)message;
            var returnType = ((MethodInfo)call.MethodBase).ReturnType;
            // A value-type return gets a default instance, for example 0 for int or false for
            // bool; void and reference types get null.
            var value = returnType.IsValueType && returnType != typeof(void) ? Activator.CreateInstance(returnType) : null;
            // A ReturnMessage with no out arguments (null, count 0) completes the call with that
            // value.
            return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
        }
    }
}
