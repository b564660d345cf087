/*
 * Declares the eEncryptType enum and Judge_CALL_FUNC, a parameterless delegate type returning int.
 */
using Microsoft.Win32;
using System.Management;
using VKDOGAPI;

namespace RegLibrary
{
    public enum eEncryptType
    {
        /// <summary>
        /// Numbering starts at zero, so REGCODE is 1 and TVERSION is 2.
        /// </summary>
        DOG=0,
        REGCODE,
        TVERSION
    }
    public delegate int Judge_CALL_FUNC();
   

}
