/*
 * Adapts a Windows Forms control to an OLE drop-target interface for COM callers. Enter, over and
 * leave return 0 without acting, so only a drop does work. On a drop, the COM data object is
 * wrapped and the packed point is split into X and Y. A DragEventArgs is then raised on the owner,
 * and the effect the owner picks goes back through pdwEffect. The owner handle is also stored as a
 * string on a static field of Form_CloudApp.
 */
using System;
using System.Windows.Forms;

namespace Zalvinor.Quamevel.Control
{
    /// <summary>
    /// Wraps the current .NET IDropTarget into an IDroptarget
    /// for use by COM libraries.
    /// </summary>
    class DragDropTarget : IOleDropTarget
    {
        private IDataObject dataObject;
        private DragDropEffects lastEffect;
        private IDropTarget owner;
        private IntPtr ownerHandle;

        public DragDropTarget(System.Windows.Forms.Control Owner, IntPtr OwnerHandle)
        {
            owner = Owner;
            ownerHandle = OwnerHandle;
        }

        int IOleDropTarget.OleDragEnter(object pDataObj, int grfKeyState, long pt, ref int pdwEffect)
        {

            return 0;
        }

        int IOleDropTarget.OleDragLeave()
        {

            return 0;
        }

        int IOleDropTarget.OleDragOver(int grfKeyState, long pt, ref int pdwEffect)
        {

            return 0;
        }

        int IOleDropTarget.OleDrop(object pDataObj, int grfKeyState, long pt, ref int pdwEffect)
        {
            if (pDataObj != null)
            {
                // When pDataObj is null, the data object kept from an earlier drop is reused.
                dataObject = GetDataObject(pDataObj);
                Form_CloudApp.ownerHandle = ownerHandle.ToString();
            } 

            DragEventArgs e = new DragEventArgs(dataObject, grfKeyState, GetX(pt), GetY(pt), (DragDropEffects)pdwEffect, lastEffect);

            if (e != null) {
                owner.OnDragDrop(e);
                pdwEffect = (int)e.Effect;
            }
            else
            {
                pdwEffect = (int)DragDropEffects.None;
            }
            lastEffect = DragDropEffects.None;
            
            return 0;
        }

        /// <summary>
        /// Uses a managed IDataObject as is, wraps a COM IDataObject in a DataObject, and returns
        /// null for anything else.
        /// </summary>
        private IDataObject GetDataObject(object pDataObj)
        {
            IDataObject data = null;
            if (pDataObj is IDataObject)
            {
                data = (IDataObject)pDataObj;
            }
            else if (pDataObj is System.Runtime.InteropServices.ComTypes.IDataObject)
            {
                data = new DataObject(pDataObj);
            }

            return data;
        }

        private int GetX(long pt)
        {
            // X is the low 32 bits, so pt 0x00000064000000C8 gives 200; a set top bit yields a
            // negative int.
            return (int)(pt & 0xffffffff);
        }

        private int GetY(long pt)
        {
            // Y is the high 32 bits, giving 100 for the same pt.
            return (int)((pt >> 0x20) & 0xffffffff);
        }

    }
}
