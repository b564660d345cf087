using System;
using System.Text;
using System.Runtime.InteropServices;

namespace VKDOGAPI
{
    /// <summary>
    /// Field order must match the native SECURITY_ATTRIBUTES layout, since the struct is passed by
    /// ref to RegCreateKeyEx; nLength is meant to hold the struct's size in bytes.
    /// </summary>
    public struct SECURITY_ATTRIBUTES
    {
        public int nLength;
        public int lpSecurityDescriptor;
        public int bInheritHandle;
    }
    class VkdllFunc
    {
        //错误返回码
        const long VIKEY_SUCCESS = 0x00000000;                //执行成功
        const long VIKEY_ERROR_NO_VIKEY = 0x80000001;          //没有找到指定HID的锁
        const long VIKEY_ERROR_INVALID_PASSWORD = 0x80000002;  //无效的口令
        /// <summary>
        /// Every index-based call needs VikeyFind to have run first.
        /// </summary>
        const long VIKEY_ERROR_NEED_FIND = 0x80000003;         //需要先调用虚拟加密锁查找函数
        const long VIKEY_ERROR_INVALID_INDEX = 0x80000004;     //无效的加密锁索引号
        const long VIKEY_ERROR_INVALID_VALUE = 0x80000005;     //无效的模块值
        const long VIKEY_ERROR_INVALID_KEY = 0x80000006;       //无效的加密字符串
        const long VIKEY_ERROR_GET_VALUE = 0x80000007;         //获取加密锁中的模块值错误
        const long VIKEY_ERROR_SET_VALUE = 0x80000008;         //设置加密锁中的模块值失败
        const long VIKEY_ERROR_NO_CHANCE = 0x80000009;         //不能再减
        const long VIKEY_ERROR_NO_TAUTHORITY = 0x8000000a;     //没有权限
        const long VIKEY_ERROR_INVALID_ADDR_OR_SIZE = 0x8000000b;  //操作加密锁中存储的数据时，地址超过范围
        const long VIKEY_ERROR_RANDOM = 0x8000000c;            //获取真随机数失败
        const long VIKEY_ERROR_SEED = 0x8000000d;              //获取带种子的随机数失败
        const long VIKEY_ERROR_CONNECTION = 0x8000000e;        //与加密锁通讯失败
        const long VIKEY_ERROR_CALCULATE = 0x8000000f;         //计算错误
        const long VIKEY_ERROR_MODULE = 0x80000010;            //该命令字要求的模块为授权模块
        const long VIKEY_ERROR_GENERATE_NEW_PASSWORD = 0x80000011; // 生成临时密码失败
        const long VIKEY_ERROR_ENCRYPT_FAILED = 0x80000012;    // 机内加密失败
        const long VIKEY_ERROR_DECRYPT_FAILED = 0x80000013;    // 机内解密失败
        const long VIKEY_ERROR_ALREADY_LOCKED = 0x80000014;    // 禁止被锁
        const long VIKEY_ERROR_UNKNOWN_COMMAND = 0x80000015;   // 未知命令
        const long VIKEY_ERROR_UNKNOWN_ERROR = 0xFFFFFFFF;     //未知错误

        /// <summary>
        /// Type codes used for the key type, as reported through VikeyGetType.
        /// </summary>
        public static uint ViKeyAPP = 0;          // 虚拟加密锁加密字符串类型为应用程序（明文）
        public static uint ViKeySTD = 1;          // 虚拟加密锁加密字符串类型为普通应用程序
        public static uint ViKeyNET = 2;          // 虚拟加密锁加密字符串类型为网络保护
        public static uint ViKeyPRO = 3;          // 虚拟加密锁加密字符串类型为产品（明文）
        public static uint ViKeyWEB = 4;          // 虚拟加密锁加密字符串类型为网页保护（明文）
        public static uint ViKeyTIME = 5;         // 虚拟加密锁加密字符串类型为时间保护

        /// <summary>
        /// These are selectors, not byte lengths: 0 picks a 16-byte 3DES key, 1 picks a 24-byte
        /// key.
        /// </summary>
        public static ushort Des3KeyLength16 = 0;  // 3DES 密钥长度 16
        public static ushort Des3KeyLength24 = 1;  // 3DES 密钥长度 24

        /// <summary>
        /// The ViKey library is loaded on the first call, so a missing DLL raises
        /// DllNotFoundException there, not at startup.
        /// </summary>
        [DllImport("ViKey")]
        //unsigned _int32 VIKEYAPI VikeyFind(TYPE32 *pdwCount); 
        public static extern UInt32 VikeyFind(ref UInt32 pdwCount);
        [DllImport("ViKey")]
        //unsigned _int32 VIKEYAPI VikeyGetHID(WORD Index, unsigned _int32 *pdwHID);
        public static extern UInt32 VikeyGetHID(UInt16 Index, ref UInt32 pdwHID);
        [DllImport("ViKey")]
        public static extern UInt32 VikeyGetType(UInt16 Index, ref UInt32 pType);
        [DllImport("ViKey")]
        //unsigned _int32 VIKEYAPI VikeyUserLogin(WORD Index, TCHAR *pUserPassword);
        public static extern UInt32 VikeyUserLogin(UInt16 Index, byte[] pUserPassword);
        [DllImport("ViKey")]
        //unsigned _int32 VIKEYAPI VikeyAdminLogin(WORD Index, TCHAR *pAdminPassword);
        public static extern UInt32 VikeyAdminLogin(UInt16 Index, byte[] pAdminPassword);
        [DllImport("ViKey")]
        //unsigned _int32 VIKEYAPI VikeyResetPassword(WORD Index, TCHAR *pNewUserPassword, TCHAR *pNewAdminPassword);
        public static extern UInt32 VikeyResetPassword(UInt16 Index, byte[] pNewUserPassword, byte[] pNewAdminPassword);
        [DllImport("ViKey")]
        //unsigned _int32 VIKEYAPI VikeyLogoff(WORD Index);
        public static extern UInt32 VikeyLogoff(UInt16 Index);
        [DllImport("ViKey")]
        //unsigned _int32 VIKEYAPI VikeyReadData(WORD Index, WORD pStartAddress, WORD pBufferLength, LPBYTE pBuffer);
        public static extern UInt32 VikeyReadData(UInt16 Index, UInt16 pStartAddress, UInt16 pBufferLength, byte[] pBuffer);
        [DllImport("ViKey")]
        //unsigned _int32 VIKEYAPI VikeyWriteData(Index, pStartAddress, pBufferLength, pBuffer) ;
        public static extern UInt32 VikeyWriteData(UInt16 Index, UInt16 pStartAddress, UInt16 pBufferLength, byte[] pBuffer);
        [DllImport("ViKey")]
        //unsigned _int32 VIKEYAPI ViKeyRandom(WORD Index, WORD *pReturn1, WORD *pReturn2, WORD *pReturn3, WORD *pReturn4);
        public static extern UInt32 ViKeyRandom(UInt16 Index, ref UInt16 pReturn1, ref UInt16 pReturn2, ref UInt16 pReturn3, ref UInt16 pReturn4);
        [DllImport("ViKey")]
        //unsigned _int32 VIKEYAPI VikeySeed(WORD Index, unsigned _int32 *pSeed, WORD *pReturn1, WORD *pReturn2, WORD *pReturn3, WORD *pReturn4);
        public static extern UInt32 VikeySeed(UInt16 Index, ref UInt32 pSeed, ref UInt16 pReturn1, ref UInt16 pReturn2, ref UInt16 pReturn3, ref UInt16 pReturn4);
        [DllImport("ViKey")]
        //unsigned _int32 VIKEYAPI VikeySetSoftIDString(WORD Index, TCHAR *SoftIDString);
        public static extern UInt32 VikeySetSoftIDString(UInt16 Index, byte[] SoftIDString);
        [DllImport("ViKey")]
        //unsigned _int32 VIKEYAPI VikeyGetSoftIDString(WORD Index, TCHAR *SoftIDString);
        public static extern UInt32 VikeyGetSoftIDString(UInt16 Index, byte[] SoftIDString);
        [DllImport("ViKey")]
        //unsigned _int32 VIKEYAPI ViKeySetModule(WORD Index, WORD ModelueIndex, WORD pValue, WORD pDecrease);
        public static extern UInt32 ViKeySetModule(UInt16 Index, UInt16 ModelueIndex, UInt16 pValue, UInt16 pDecrease);
        [DllImport("ViKey")]
        //unsigned _int32 VIKEYAPI ViKeyCheckModule(WORD Index, WORD ModelueIndex, WORD *pIsZero, WORD *pCanDecrase);
        public static extern UInt32 ViKeyCheckModule(UInt16 Index, UInt16 ModelueIndex, ref UInt16 pIsZero, ref UInt16 pCanDecrase);
        [DllImport("ViKey")]
        //unsigned _int32 VIKEYAPI ViKeyDecraseModule(WORD Index, WORD ModelueIndex);
        public static extern UInt32 ViKeyDecraseModule(UInt16 Index, UInt16 ModelueIndex);
        [DllImport("ViKey")]
        //unsigned _int32 VIKEYAPI Vikey3DesSetKey(WORD Index, TCHAR *szName, WORD KeyType);
        public static extern UInt32 Vikey3DesSetKey(UInt16 Index, byte[] szName, UInt16 KeyType);
        [DllImport("ViKey")]
        //unsigned _int32 VIKEYAPI Vikey3DesEncrypt(WORD Index, WORD length, LPBYTE pText, LPBYTE pResult);
        public static extern UInt32 Vikey3DesEncrypt(UInt16 Index, UInt16 length, byte[] pText, byte[] pResult);
        [DllImport("ViKey")]
        //unsigned _int32 VIKEYAPI Vikey3DesDecrypt(WORD Index, WORD length, LPBYTE pText, LPBYTE pResult);
        public static extern UInt32 Vikey3DesDecrypt(UInt16 Index, UInt16 length, byte[] pText, byte[] pResult);
        [DllImport("ViKey")]
        //unsigned _int32 VIKEYAPI VikeySetPtroductName(WORD Index, TCHAR *szName);
        public static extern UInt32 VikeySetPtroductName(UInt16 Index, byte[] szName);
        [DllImport("ViKey")]
        //unsigned _int32 VIKEYAPI VikeyGetPtroductName(Index, szName);
        public static extern UInt32 VikeyGetPtroductName(UInt16 Index, byte[] szName);
        [DllImport("ViKey")]
        //unsigned _int32 VIKEYAPI VikeyGetTime(WORD Index, unsigned _int32 *pTime);
        public static extern UInt32 VikeyGetTime(UInt16 Index, byte[] pTime);


        /// <summary>
        /// The value 0x80000001 does not fit in a signed int, so unchecked keeps its bit pattern as
        /// a negative int, which is what advapi32 expects for the predefined key.
        /// </summary>
        public const int HKEY_CURRENT_USER = unchecked((int)0x80000001);
        public const int KEY_SET_VALUE = 2;
        public const int KEY_CREATE_SUB_KEY = 4;
        public const int KEY_ENUMERATE_SUB_KEYS = 8;
        public const int KEY_NOTIFY = 0x10;
        public const int SYNCHRONIZE = 0x100000;
        public const int READ_CONTROL = 0x20000;
        public const int STANDARD_RIGHTS_WRITE = 0x20000;
        /// <summary>
        /// Either flag is ORed into samDesired to choose the 32-bit or 64-bit registry view.
        /// </summary>
        public const int KEY_WOW64_32KEY = 0x0200;
        public const int KEY_WOW64_64KEY = 0x0100;

        public const int REG_SZ = 1;
        public const int KEY_QUERY_VALUE = 1;
        public const int STANDARD_RIGHTS_READ = 0x20000;
        /// <summary>
        /// STANDARD_RIGHTS_WRITE | KEY_SET_VALUE | KEY_CREATE_SUB_KEY = 0x20000 | 2 | 4 = 0x20006.
        /// </summary>
        public const int KEY_WRITE = 0x20006;
        /// <summary>
        /// STANDARD_RIGHTS_READ | KEY_QUERY_VALUE | KEY_ENUMERATE_SUB_KEYS | KEY_NOTIFY = 0x20000 |
        /// 1 | 8 | 0x10 = 0x20019.
        /// </summary>
        public const int KEY_READ = 0x20019;




        /// <summary>
        /// Returns 0 on success, otherwise a Win32 error code; lpdwDisposition reports whether the
        /// key was created or already existed.
        /// </summary>
        [DllImport("advapi32")]  //创建和打开注册表子键并赋值
        public static extern int RegCreateKeyEx(IntPtr hKey, string lpSubKey, int Reserved, string lpClass, int dwOptions,
            int samDesired, ref SECURITY_ATTRIBUTES lpSecurityAttributes, ref int phkResult, ref int lpdwDisposition);

        [DllImport("advapi32")]
        public static extern int RegSetValueEx(IntPtr hKey, string lpValueName, int Reserved, int dwType, byte[] lpData, int cbData);

        [DllImport("advapi32")]
        public static extern int RegCloseKey(IntPtr hKey);  //关闭注册表

        [DllImport("advapi32")]
        public static extern int RegOpenKeyEx(IntPtr hKey, string lpSubKey, int ulOptions, int samDesired, ref int phkResult);//打开注册表子键

        /// <summary>
        /// lpcbData is in bytes both ways: on input the buffer size, on output the size of the
        /// data. The StringBuilder capacity must cover it.
        /// </summary>
        [DllImport("advapi32")]
        public static extern int RegQueryValueEx(IntPtr hKey, string lpValueName, int lpReserved, out UInt32 lpType, StringBuilder lpData, ref uint lpcbData);//读取注册表子键的键值

    }
}
