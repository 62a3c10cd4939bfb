/*
 * Image indexes for the dock manager's image collection: Empty_Common is -1, and the others run
 * from 0 to 2.
 */
namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers
{
    public enum ImageIndexesOfImageCollectionForDockManager
    {
        Empty_Common = -1, 
        ProgressViewDockPanelImageIndex = 0, 
        Database, 
        Folders
    }
}
