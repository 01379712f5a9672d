/*
 * Sequential struct packed at 8, mirroring the record that get_AnnotationText returns: position,
 * BSTR text, colour, BSTR font name and four shorts.
 */
using System;
using System.Runtime.InteropServices;

namespace BelneLia.LanroVex.Happ
{
    [StructLayout(LayoutKind.Sequential, Pack = 8), Guid("24B82EB0-4A1F-11D1-8A70-0000C0237DF9")]
    public struct PLOTTEXT
    {
        public double x;
        public double y;
        [MarshalAs(UnmanagedType.BStr)]
        public string text;
        public int color;
        [MarshalAs(UnmanagedType.BStr)]
        public string fontname;
        public short alignment;
        public short size;
        public short style;
        public short pad;
    }
}
