// Stand-in for the Xbox controller (a device these machines lack): an SDL virtual game
// controller attached inside the running game's process, so MonoGame's own GamePad reads its
// buttons, sticks and triggers as a connected pad.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace LivingDead.Stubs
{
    public sealed class VirtualPad
    {
        /// <summary>
        /// SDL's game controller buttons, in SDL's order.
        /// </summary>
        public enum Button { A, B, X, Y, Back, Guide, Start, LeftStick, RightStick, LeftShoulder, RightShoulder, DPadUp, DPadDown, DPadLeft, DPadRight }

        private const int AxisCount = 6, LeftTrigger = 4, RightTrigger = 5;
        private const uint InitGameController = 0x2000;

        [StructLayout(LayoutKind.Sequential)]
        private struct VirtualJoystickDesc
        {
            public ushort version, type, naxes, nbuttons, nhats, vendor_id, product_id, padding;
            public uint button_mask, axis_mask;
            public IntPtr name, userdata, Update, SetPlayerIndex, Rumble, RumbleTriggers, SetLED, SendEffect;
        }

        private delegate uint WasInitFn(uint flags);
        private delegate int AttachVirtualExFn(ref VirtualJoystickDesc desc);
        private delegate int DetachVirtualFn(int deviceIndex);
        private delegate IntPtr JoystickOpenFn(int deviceIndex);
        private delegate int SetVirtualButtonFn(IntPtr joystick, int button, byte value);
        private delegate int SetVirtualAxisFn(IntPtr joystick, int axis, short value);
        private delegate int PushEventFn(byte[] sdlEvent);

        [DllImport("libdl.so.2", EntryPoint = "dlopen")]
        private static extern IntPtr DlOpen(string file, int mode);

        private static IntPtr sdl;
        private readonly IntPtr joystick;
        private readonly int deviceIndex;

        private VirtualPad(int deviceIndex)
        {
            this.deviceIndex = deviceIndex;
            joystick = Fn<JoystickOpenFn>("SDL_JoystickOpen")(deviceIndex);
            if (joystick == IntPtr.Zero)
                throw new InvalidOperationException("SDL could not open the virtual pad");
            SetAxis(LeftTrigger, short.MinValue);
            SetAxis(RightTrigger, short.MinValue);
        }

        /// <summary>
        /// Waits until the game has loaded SDL and started its game controllers, then attaches a
        /// new pad. SDL is the one the game loaded (RTLD_NOLOAD), never a second copy.
        /// </summary>
        public static VirtualPad Attach()
        {
            while (sdl == IntPtr.Zero && (sdl = DlOpen("libSDL2-2.0.so.0", 1 | 4)) == IntPtr.Zero)
                Thread.Sleep(10);
            while (Fn<WasInitFn>("SDL_WasInit")(InitGameController) == 0)
                Thread.Sleep(10);

            VirtualJoystickDesc desc = new VirtualJoystickDesc();
            desc.version = 1;
            desc.type = 1; // a game controller
            desc.naxes = AxisCount;
            desc.nbuttons = (ushort)Enum.GetValues(typeof(Button)).Length;
            desc.name = Marshal.StringToHGlobalAnsi("Virtual pad");
            int index = Fn<AttachVirtualExFn>("SDL_JoystickAttachVirtualEx")(ref desc);
            if (index < 0)
                throw new InvalidOperationException("SDL could not attach the virtual pad");
            return new VirtualPad(index);
        }

        /// <summary>
        /// Unplugs the pad; Attach plugs in a new one.
        /// </summary>
        public void Detach()
        {
            Fn<DetachVirtualFn>("SDL_JoystickDetachVirtual")(deviceIndex);
        }

        public void Press(Button button)
        {
            Fn<SetVirtualButtonFn>("SDL_JoystickSetVirtualButton")(joystick, (int)button, 1);
        }

        public void Release(Button button)
        {
            Fn<SetVirtualButtonFn>("SDL_JoystickSetVirtualButton")(joystick, (int)button, 0);
        }

        /// <summary>
        /// x and y run from -1 to 1, up positive as XNA reads them (SDL's y axis points down).
        /// </summary>
        public void Stick(bool left, float x, float y)
        {
            int first = left ? 0 : 2;
            SetAxis(first, (short)Math.Round(Math.Clamp(x, -1f, 1f) * short.MaxValue));
            SetAxis(first + 1, (short)Math.Round(Math.Clamp(-y, -1f, 1f) * short.MaxValue));
        }

        /// <summary>
        /// value runs from 0 (released) to 1; SDL maps the trigger's whole axis onto that range.
        /// </summary>
        public void Trigger(bool left, float value)
        {
            SetAxis(left ? LeftTrigger : RightTrigger, (short)Math.Round(short.MinValue + Math.Clamp(value, 0f, 1f) * ushort.MaxValue));
        }

        /// <summary>
        /// Asks the game to close, as closing its window does.
        /// </summary>
        public static void Quit()
        {
            byte[] quitEvent = new byte[64];
            quitEvent[1] = 0x01; // SDL_QUIT, 0x100
            Fn<PushEventFn>("SDL_PushEvent")(quitEvent);
        }

        private void SetAxis(int axis, short value)
        {
            Fn<SetVirtualAxisFn>("SDL_JoystickSetVirtualAxis")(joystick, axis, value);
        }

        private static T Fn<T>(string name) where T : Delegate
        {
            return Marshal.GetDelegateForFunctionPointer<T>(NativeLibrary.GetExport(sdl, name));
        }
    }
}
