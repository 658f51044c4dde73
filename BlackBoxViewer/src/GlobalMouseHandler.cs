/*
 * Turns Win32 messages sent to registered Windows Forms controls, or to any child window inside
 * them, into .NET events. An instance is added to the application's message filter list, and
 * PreFilterMessage then sees each message before it is dispatched. The first pass over controlList
 * decides whether the message belongs to a registered control. The second switch raises the
 * matching event with that control as sender. The filter only observes: the message always
 * continues to its window.
 */
using System;

using System.Runtime.InteropServices;  // for DllImport
using System.Windows.Forms;
using System.Collections.ObjectModel;

namespace Lorvotro.BlackBox
{
    public class GlobalMouseHandler : IMessageFilter
    {
        /// <summary>
        /// Win32 message ids. WM_NOTIFYFORMAT is handled only as a carrier of a media code in
        /// WParam.
        /// </summary>
        private const int WM_NOTIFYFORMAT   =   0x0055;
        private const int WM_LBUTTONDOWN    =   0x0201;
        private const int WM_LBUTTONUP      =   0x0202;
        private const int WM_LBUTTONDBLCLK  =   0x0203;
        private const int WM_MOUSEMOVE      =   0x0200;

        /// <summary>
        /// WParam values on a WM_NOTIFYFORMAT message that raise OcxMediaOpen and OcxMediaEnd. Any
        /// other value raises nothing.
        /// </summary>
        private const int MEDIA_OPEN        =   0x0003;
        private const int MEDIA_END         =   0x0007;

        // for DoubleClick routine
        public delegate void OCX_DoubleClickEventHandler(object sender, EventArgs e);
        public event OCX_DoubleClickEventHandler OcxDoubleClick;

        // for LeftMouseDown routine
        public delegate void OCX_LeftMouseDownEventHandler(object sender, MouseEventArgs e);
        public event OCX_LeftMouseDownEventHandler OcxLeftMouseDown;

        // for LeftMouseUp routine
        public delegate void OCX_LeftMouseUpEventHandler(object sender, MouseEventArgs e);
        public event OCX_LeftMouseUpEventHandler OcxLeftMouseUp;

        // for OcxMouseMove routine
        public delegate void OCX_MouseMoveEventHandler(object sender, MouseEventArgs e);
        public event OCX_MouseMoveEventHandler OcxMouseMove;

        // for OcxMediaOpen routine
        public delegate void OCX_MediaOpenEventHandler(object sender, EventArgs e);
        public event OCX_MediaOpenEventHandler OcxMediaOpen;

        // for OcxMediaEnd routine
        public delegate void OCX_MediaEndEventHandler(object sender, EventArgs e);
        public event OCX_MediaEndEventHandler OcxMediaEnd;

        /// <summary>
        /// Controls whose messages are watched. Public and mutable, so callers add or remove
        /// controls at any time.
        /// </summary>
        public ObservableCollection<Control> controlList = new ObservableCollection<Control>();
        /// <summary>
        /// Returning false lets every message go on to its window, so the filter never eats a click
        /// the hosted control needs.
        /// </summary>
        public bool PreFilterMessage(ref System.Windows.Forms.Message m)
        {
            Control ctrl = null;

            foreach (var item in controlList)
            {
                // FromChildHandle walks up to the nearest managed Control containing the handle,
                // so a click on an inner native child window matches its registered parent.
                if (Control.FromChildHandle(m.HWnd) == item)
                {
                    // Only these five message ids select a control. For any other message ctrl
                    // stays null and no event fires.
                    switch (m.Msg)              // Tap m.Msg to see incoming message.WM_LBUTTONDBLCLK
                    {
                        case WM_LBUTTONDBLCLK:  // to capture doubleclick, wm_doubleclick wo
                        case WM_LBUTTONDOWN:
                        case WM_LBUTTONUP:
                        case WM_MOUSEMOVE:
                        case WM_NOTIFYFORMAT:
                        ctrl = item;
                        break;
                    }
                }
            }

            if (ctrl != null)
            {
                switch (m.Msg)              // Tap m.Msg to see incoming message.WM_LBUTTONDBLCLK
                {
                    case WM_LBUTTONDBLCLK:  // to capture doubleclick, wm_doubleclick wo
                        if (OcxDoubleClick != null)
                        {
                            OcxDoubleClick(ctrl, new EventArgs());
                        }
                        break;
                    case WM_LBUTTONDOWN:
                        if (OcxLeftMouseDown != null)
                        {
                            // LParam holds the client x in its low word and y in its high word.
                            // Example: 0x00C80064 gives x = 100 and y = 200. Masking yields
                            // unsigned values in the range 0 to 65535.
                            OcxLeftMouseDown(ctrl, new System.Windows.Forms.MouseEventArgs(MouseButtons.Left, 0, (int)m.LParam & 0xFFFF, (int)(((uint)(int)m.LParam & 0xFFFF0000) >> 16), 0));
                        }
                        break;
                    case WM_LBUTTONUP:
                        if (OcxLeftMouseUp != null)
                        {
                            OcxLeftMouseUp(ctrl, new System.Windows.Forms.MouseEventArgs(MouseButtons.Left, 0, (int)m.LParam & 0xFFFF, (int)(((uint)(int)m.LParam & 0xFFFF0000) >> 16), 0));
                        }
                        break;
                    case WM_MOUSEMOVE:
                        if (OcxMouseMove != null)
                        {
                            // Move events report MouseButtons.Left, zero clicks and zero delta
                            // whatever buttons are actually held.
                            OcxMouseMove(ctrl, new System.Windows.Forms.MouseEventArgs(MouseButtons.Left, 0, (int)m.LParam & 0xFFFF, (int)(((uint)(int)m.LParam & 0xFFFF0000) >> 16), 0));
                        }
                        break;
                    case WM_NOTIFYFORMAT:
                        // The media code is read from WParam, not LParam.
                        switch ((int)m.WParam)
                        {
                            case MEDIA_OPEN:
                                if (OcxMediaOpen != null)
                                {
                                    OcxMediaOpen(ctrl, new EventArgs());
                                }
                                break;
                            case MEDIA_END:
                                if (OcxMediaEnd != null)
                                {
                                    OcxMediaEnd(ctrl, new EventArgs());
                                }
                                break;
                        }
                        break;
                }
            }

            return false;
        }

    }
}
