/*
 * Style codes named after their own numeric values, stored per side and corner in PaintSettings.
 * Small codes run 1 to 26 and 31; larger ones include single bits from 256 to 65536 and composite
 * values.
 */
using DravoTec.WinForms;

namespace DravoTec.WinForms.Adornments
{
#pragma warning disable 0169
	enum PaintStyle
	{
		Code256 = 256,
		Code512 = 512,
		Code1024 = 1024,
		Code2048 = 2048,
		Code4096 = 4096,
		Code8192 = 8192,
		Code16384 = 16384,
		Code32768 = 32768,
		Code65536 = 65536,
		/// <summary>
		/// 130816 is the sum of the nine single bits 256 through 65536.
		/// </summary>
		Code130816 = 130816,
		Code1 = 1,
		Code2 = 2,
		Code3 = 3,
		Code4 = 4,
		Code5 = 5,
		Code6 = 6,
		Code7 = 7,
		Code8 = 8,
		Code9 = 9,
		Code10 = 10,
		Code11 = 11,
		Code12 = 12,
		Code13 = 13,
		Code14 = 14,
		Code15 = 15,
		Code16 = 16,
		Code17 = 17,
		Code18 = 18,
		Code19 = 19,
		Code20 = 20,
		Code21 = 21,
		Code22 = 22,
		Code23 = 23,
		Code24 = 24,
		Code25 = 25,
		Code26 = 26,
		Code31 = 31,
		Code4353 = 4353,
		Code41218 = 41218,
		Code16643 = 16643,
		Code6660 = 6660,
		Code18949 = 18949,
		Code5126 = 5126,
		Code41991 = 41991,
		Code17416 = 17416,
		Code2057 = 2057,
		Code2058 = 2058,
		Code2059 = 2059,
		Code32780 = 32780,
		Code32781 = 32781,
		Code32782 = 32782,
		Code69903 = 69903,
		Code82193 = 82193,
		Code70676 = 70676,
		Code82966 = 82966,
		Code106768 = 106768,
		Code72210 = 72210,
		Code84499 = 84499,
		Code107541 = 107541,
		Code4375 = 4375,
		Code16664 = 16664,
		Code5145 = 5145,
		Code17434 = 17434,
	}
#pragma warning restore 0169
}
