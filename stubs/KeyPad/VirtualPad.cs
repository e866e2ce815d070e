// Stand-in for a controller, which these machines do not have: a virtual game controller made by
// SDL, the library through which MonoGame reads controllers. Not a rebuilt device: its buttons and
// axes are set by whoever drives it (the launcher from the keyboard, or a test).
using System;
using System.Runtime.InteropServices;

namespace KeyPad
{
    public static class VirtualPad
    {
        const string SDL = "libSDL2-2.0.so.0";
        const uint SDL_INIT_JOYSTICK = 0x200;
        const uint SDL_INIT_GAMECONTROLLER = 0x2000;
        // Not SDL's game controller type (1): SDL 2.32 maps that one itself, with triggers that rest
        // half pressed, and MAPPING would not apply. A wheel gets no mapping of SDL's own.
        const int SDL_JOYSTICK_TYPE_WHEEL = 2;

        // Button numbers follow the order of MAPPING.
        public const int A = 0, B = 1, X = 2, Y = 3, Back = 4, Start = 6;
        public const int LeftShoulder = 9, RightShoulder = 10;
        public const int DPadUp = 11, DPadDown = 12, DPadLeft = 13, DPadRight = 14;
        public const int LeftX = 0, LeftY = 1;

        const string MAPPING = ",KeyPad,a:b0,b:b1,x:b2,y:b3,back:b4,guide:b5,start:b6,leftstick:b7,rightstick:b8," +
            "leftshoulder:b9,rightshoulder:b10,dpup:b11,dpdown:b12,dpleft:b13,dpright:b14," +
            "leftx:a0,lefty:a1,rightx:a2,righty:a3,lefttrigger:+a4,righttrigger:+a5,";

        struct JoystickGuid
        {
            public long low, high;
        }

        [DllImport(SDL)] static extern int SDL_Init(uint flags);
        [DllImport(SDL)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(SDL)] static extern JoystickGuid SDL_JoystickGetDeviceGUID(int deviceIndex);
        [DllImport(SDL)] static extern void SDL_JoystickGetGUIDString(JoystickGuid guid, byte[] text, int size);
        [DllImport(SDL)] static extern int SDL_GameControllerAddMapping(string mapping);
        [DllImport(SDL)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(SDL)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(SDL)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);
        [DllImport(SDL)] static extern void SDL_JoystickUpdate();

        static IntPtr s_joystick;

        /// <summary>
        /// Plugs the pad in. Called before the game is built, so that MonoGame finds it as a game
        /// controller when it first reads SDL's events.
        /// </summary>
        public static void Attach()
        {
            SDL_Init(SDL_INIT_JOYSTICK | SDL_INIT_GAMECONTROLLER);
            int device = SDL_JoystickAttachVirtual(SDL_JOYSTICK_TYPE_WHEEL, 6, 15, 0);
            byte[] guid = new byte[33];
            SDL_JoystickGetGUIDString(SDL_JoystickGetDeviceGUID(device), guid, guid.Length);
            // SDL 2.26 matches mappings with the GUID's CRC (characters 4 to 7) cleared.
            string text = System.Text.Encoding.ASCII.GetString(guid, 0, 32);
            SDL_GameControllerAddMapping(text.Substring(0, 4) + "0000" + text.Substring(8) + MAPPING);
            s_joystick = SDL_JoystickOpen(device);
        }

        public static void SetButton(int button, bool down)
        {
            SDL_JoystickSetVirtualButton(s_joystick, button, (byte)(down ? 1 : 0));
        }

        public static void SetAxis(int axis, short value)
        {
            SDL_JoystickSetVirtualAxis(s_joystick, axis, value);
        }

        /// <summary>
        /// Makes what was set visible to the game; the game's own loop does this when it reads
        /// SDL's events, a caller that steps the game frame by frame calls it.
        /// </summary>
        public static void Update()
        {
            SDL_JoystickUpdate();
        }
    }
}
