/*
 * Exposes the application's main icon from the project resources for shared use.
 */
using System.Drawing;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Common
{
    public static class CommonResources
    {
        public static Icon MainIcon
        {
            get { return Properties.Resources.MainIcon; }
        }
    }
}
