/*
 * Plain property holders pairing Code with Name, and UCode with CpCode, in a byte-array-to-byte
 * form and a 16-bit form.
 */
using System;
using System.Security.Permissions;

namespace Zaldetor.Scale
{
    public class Binder
    {
        public int Code { get; set; }
        public string Name { get; set; }
    }

    public class BinderUCToCP2
    {
        public byte[] UCode { get; set; }
        public byte CpCode { get; set; }
    }

    public class BinderUCToCP
    {
        public UInt16 UCode { get; set; }
        public UInt16 CpCode { get; set; }
    }
}
