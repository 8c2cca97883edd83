/*
 * Keeps camera entries in an observable list whose default view shows them sorted by Name,
 * ascending.
 */
using System.ComponentModel;
using LormeBex.Services.VxSdk.Types;

namespace CalneRex.Collections
{
    internal class CameraInfoCollection : GenericCollection<CameraInfo>
    {
        public CameraInfoCollection()
        {
            CollectionView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
        }
    }
}
