/*
 * Checks that eEncryptType values are 0, 1 and 2, that a lambda fits Judge_CALL_FUNC, and that
 * SECURITY_ATTRIBUTES marshals to 12 bytes.
 */
using System.Runtime.InteropServices;
using RegLibrary;
using VKDOGAPI;
using Xunit;

public class RegLibraryTests
{
    [Fact]
    public void CallersGetTheModesTheDelegateAndTheNativeLayout()
    {
        Assert.Equal(new[] { 0, 1, 2 }, new[] { (int)eEncryptType.DOG, (int)eEncryptType.REGCODE, (int)eEncryptType.TVERSION });
        Judge_CALL_FUNC judge = () => (int)eEncryptType.REGCODE;
        Assert.Equal(1, judge());
        Assert.Equal(12, Marshal.SizeOf(typeof(SECURITY_ATTRIBUTES)));
    }
}
