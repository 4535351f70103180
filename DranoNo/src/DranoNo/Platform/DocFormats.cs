/*
 * Flag set of document formats: Binary, Xml and Text bits combine, and None is 0.
 */
using System;
namespace DranoNo.Platform
{
	[Flags]
    public enum DocFormats
    {
        None = 0,
        Binary = 1<<0,
        Xml   = 1<<1,
        Text  = 1<<2
    }
}
