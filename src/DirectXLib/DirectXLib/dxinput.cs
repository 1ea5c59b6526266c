/*
 * Wraps DirectInput 8 through raw COM pointers. Device creates the DirectInput interface and,
 * given a GUID, a device from it; it releases both on Dispose or at finalization. Properties
 * lazily wraps that device pointer in a DeviceProperties. JoystickState and InputRange are plain
 * data holders, and the exception types share InputException as their base.
 */
using System;
using System.Runtime.InteropServices;

namespace DxInput
{
    public class InputRange
    {
        public int Min;
        public int Max;

        public InputRange(int minimumRange, int maximumRange)
        {
            Min = minimumRange;
            Max = maximumRange;
        }
    }

    public class JoystickState
    {
        public int X;       // Axis
        public int Y;
        public int Z;
        public int Rx;
        public int Ry;
        public int Rz;
        /// <summary>
        /// None of the arrays has an initializer, so each stays null until a caller assigns it.
        /// </summary>
        public int[] Slider;    // Additional axis
        public int[] Pov;       // Point of View controllers
        public byte[] Buttons; // Buttons

        public int VX;      // Velocity
        public int VY;
        public int VZ;
        public int VRx;
        public int VRy;
        public int VRz;
        public int[] VSlider;   // Additional velocity axis

        public int AX;      // Acceleration
        public int AY;
        public int AZ;
        public int ARx;
        public int ARy;
        public int ARz;
        public int[] ASlider;   // Additional acceleration axis

        public int FX;      // Force
        public int FY;
        public int FZ;
        public int FRx;
        public int FRy;
        public int FRz;
        public int[] FSlider;   // Additional force axis

        /// <summary>
        /// Retrieves the state of the buttons as an array of bytes.
        /// </summary>
        /// <returns>A byte array containing the state of the buttons.</returns>
        public byte[] GetButtons()
        {
            // Returns the same array that Buttons holds, not a copy, so changes made through the
            // result change this state.
            return Buttons;
        }
    }

    public class DeviceProperties
    {
        unsafe IDirectInputDevice8W* m_pDiDevice;
        public unsafe DeviceProperties(IntPtr pDiDevice)
        {
            m_pDiDevice = (IDirectInputDevice8W*)pDiDevice.ToPointer();

        }
    }

    public partial class Device : IDisposable
    {
        unsafe IDirectInput8W* m_pDi;
        unsafe IDirectInputDevice8W* m_pDiDevice;
        public DeviceProperties m_Properties;

        public Device(Guid deviceGuid)
        {
            InitDirectInput(deviceGuid);
        }

        public Device()
        {
            InitDirectInput();
        }

        /// <summary>
        /// Runs cleanup only when Dispose was never called, because Dispose suppresses
        /// finalization.
        /// </summary>
        ~Device()
        {
            Dispose(false);
        }

        unsafe void InitDirectInput()
        {
            m_pDi = Module1.DirectInput8Create();
        }

        unsafe void InitDirectInput(Guid deviceGuid)
        {
            // m_pDi must exist before CreateDevice can be called on it, so the parameterless
            // initializer has to run first.
            InitDirectInput();
            m_pDiDevice = m_pDi->CreateDevice(deviceGuid);
        }

        unsafe void CleanUpDirectInput()
        {
            // Releases the device before the DirectInput interface that created it. Each pointer
            // is nulled so that a repeated Dispose skips the Release calls.
            if (m_pDiDevice != null)
                m_pDiDevice->Release();
            m_pDiDevice = null;
            if (m_pDi != null)
                m_pDi->Release();
            m_pDi = null;
        }


        /// <summary>
        /// Gets a pointer to the underlying DirectInputDevice8 COM object.
        /// </summary>
        public unsafe IntPtr DiDevice
        {
            get
            {
                // Yields IntPtr.Zero when no device was created, for example after the
                // parameterless constructor or after cleanup.
                return ((IntPtr)m_pDiDevice);
            }
        }

        /// <summary>
        /// Gets a device properties wrapper object.
        /// </summary>
        public unsafe DeviceProperties Properties
        {
            get
            {
                // The wrapper is built once, from the device pointer as it is at first access, and
                // later reads return that same instance.
                if (m_Properties == null)
                {
                    IntPtr pDiDevice = (IntPtr)m_pDiDevice;
                    m_Properties = new DeviceProperties(pDiDevice);
                }
                return m_Properties;
            }
        }


        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
        {
            // Only unmanaged COM pointers are held, so both paths do the same release.
            if (bDisposing)
            {
                CleanUpDirectInput();
            }
            else
            {
                CleanUpDirectInput();
            }
        }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Lets callers catch NotAcquiredException and InputLostException through one type.
    /// </summary>
    public class InputException : Exception
    {
    }

    public class NotAcquiredException : InputException
    {
        // Creates a NotAcquiredException
        public NotAcquiredException()
        {

        }
    }


    public class InputLostException : InputException
    {
        // Creates an InputLostException
        public InputLostException()
        {

        }
    }

}
