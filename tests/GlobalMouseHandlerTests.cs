/*
 * Feeds hand-built window messages for two panels to GlobalMouseHandler.PreFilterMessage and
 * records each event raised as a string, so one list comparison checks the order, sender, button
 * and point of the events. Only the screen panel is in the handler's controlList; the other panel
 * stands for a control the handler was not given. xUnit builds a new instance for each test, so
 * the raised list starts empty every time.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Lorvotro.BlackBox;
using Xunit;

namespace BlackBoxViewer.Tests
{
    /// <summary>
    /// Needs an X display under Mono: real controls with real handles.
    /// </summary>
    public class GlobalMouseHandlerTests : IDisposable
    {
        private const int WM_NOTIFYFORMAT = 0x0055;
        private const int WM_MOUSEMOVE = 0x0200;
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONUP = 0x0202;
        private const int WM_LBUTTONDBLCLK = 0x0203;

        private readonly Panel screen = new Panel();
        private readonly Panel other = new Panel();
        private readonly GlobalMouseHandler handler = new GlobalMouseHandler();
        private readonly List<string> raised = new List<string>();

        /// <summary>
        /// Each panel's window handle is created here, and Send then puts target.Handle into each
        /// message.
        /// </summary>
        public GlobalMouseHandlerTests()
        {
            screen.CreateControl();
            other.CreateControl();
            handler.controlList.Add(screen);

            handler.OcxLeftMouseDown += (s, e) => raised.Add(Describe("down", s, e));
            handler.OcxLeftMouseUp += (s, e) => raised.Add(Describe("up", s, e));
            handler.OcxMouseMove += (s, e) => raised.Add(Describe("move", s, e));
            handler.OcxDoubleClick += (s, e) => raised.Add(s == screen ? "double" : "double from another");
            handler.OcxMediaOpen += (s, e) => raised.Add(s == screen ? "open" : "open from another");
            handler.OcxMediaEnd += (s, e) => raised.Add(s == screen ? "end" : "end from another");
        }

        public void Dispose()
        {
            screen.Dispose();
            other.Dispose();
        }

        private string Describe(string name, object sender, MouseEventArgs e)
        {
            // A sender other than screen adds "from another", so an event raised with the wrong
            // sender fails the comparison.
            return (sender == screen ? name : name + " from another") + " " + e.Button + " " + e.X + "," + e.Y;
        }

        private bool Send(Control target, int msg, int wParam, int lParam)
        {
            Message m = Message.Create(target.Handle, msg, (IntPtr)wParam, (IntPtr)lParam);
            return handler.PreFilterMessage(ref m);
        }

        [Fact]
        public void MouseMessagesReachTheirEventsWithThePoint()
        {
            // lParam carries Y in its high 16 bits and X in its low ones: (300 << 16) | 40 gives X
            // 40, Y 300, written "40,300"; false means the message is not swallowed.
            Assert.False(Send(screen, WM_LBUTTONDOWN, 0, (300 << 16) | 40));
            Send(screen, WM_MOUSEMOVE, 0, (310 << 16) | 50);
            Send(screen, WM_LBUTTONUP, 0, (320 << 16) | 60);
            Send(screen, WM_LBUTTONDBLCLK, 0, 0);

            Assert.Equal(new[] { "down Left 40,300", "move Left 50,310", "up Left 60,320", "double" }, raised);
        }

        [Fact]
        public void MediaNoticesReachTheirEvents()
        {
            // Of the three codes sent in wParam, only 0x0003 and 0x0007 are expected to raise
            // events, open and then end; 0x0004 raises none.
            Send(screen, WM_NOTIFYFORMAT, 0x0003, 0);
            Send(screen, WM_NOTIFYFORMAT, 0x0007, 0);
            Send(screen, WM_NOTIFYFORMAT, 0x0004, 0);

            Assert.Equal(new[] { "open", "end" }, raised);
        }

        [Fact]
        public void MessagesOfOtherControlsAreLeftAlone()
        {
            Assert.False(Send(other, WM_LBUTTONDOWN, 0, (5 << 16) | 5));
            Send(other, WM_LBUTTONUP, 0, 0);
            Send(other, WM_NOTIFYFORMAT, 0x0003, 0);
            // Even for the registered panel, this message number is expected to raise nothing.
            Send(screen, 0x0100, 0, 0);

            Assert.Empty(raised);
        }
    }
}
