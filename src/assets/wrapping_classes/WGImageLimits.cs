using System;
using System.Runtime.InteropServices;
using System.Linq.Expressions;
namespace IDRSNET
{
	/**
<summary>
CImageLimits is a very simple class which is used to obtain information on image limits defined in the library.

The class contains only static methods, so there is no need to instantiate this class.

For example:
<code>
uint uiMaxWidth = CImageLimits.GetImageMaxWidth();
</code>
</summary>
*/
	internal class WGImageLimits : WrapperGlue
	{
		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern uint CImageLimits_GetImageMaxWidth(ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern uint CImageLimits_GetImageMaxHeight(ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern uint CImageLimits_GetImageMaxSize(ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern uint CImageLimits_GetImageMinResolution(ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern uint CImageLimits_GetImageMaxResolution(ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern uint CImageLimits_GetCharacterMaxHeight(uint uiResolution , ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern uint CImageLimits_GetLineMaxHeight(uint uiResolution , ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern int CImageLimits_CheckPageLimits(IntPtr argPage , ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern int CImageLimits_CheckPageLimits2(uint uiWidth , uint uiHeight , ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern int CImageLimits_CheckPageResolution(IntPtr argPage , ref idrs_exception pargException);

		[DllImport("idrs" , CallingConvention = CallingConvention.Cdecl)]
		static extern int CImageLimits_CheckPageResolution2(uint uiResolution , ref idrs_exception pargException);



		/** <summary>Returns the maximum width of an image.</summary> */
		internal static uint GetImageMaxWidth()
		{
			SetDllImportResolver();
			idrs_exception exception;
			exception = new idrs_exception();
			uint returnValue = CImageLimits_GetImageMaxWidth(ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}
			return returnValue;
		} // uint GetImageMaxWidth()


		/** <summary>Returns the maximum height of an image.</summary> */
		internal static uint GetImageMaxHeight()
		{
			SetDllImportResolver();
			idrs_exception exception;
			exception = new idrs_exception();
			uint returnValue = CImageLimits_GetImageMaxHeight(ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}
			return returnValue;
		} // uint GetImageMaxHeight()


		/** <summary>Returns the maximum size of an image.</summary> */
		internal static uint GetImageMaxSize()
		{
			SetDllImportResolver();
			idrs_exception exception;
			exception = new idrs_exception();
			uint returnValue = CImageLimits_GetImageMaxSize(ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}
			return returnValue;
		} // uint GetImageMaxSize()


		/** <summary>Returns the minimum image resolution.</summary> */
		internal static uint GetImageMinResolution()
		{
			SetDllImportResolver();
			idrs_exception exception;
			exception = new idrs_exception();
			uint returnValue = CImageLimits_GetImageMinResolution(ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}
			return returnValue;
		} // uint GetImageMinResolution()


		/** <summary>Returns the maximum image resolution.</summary> */
		internal static uint GetImageMaxResolution()
		{
			SetDllImportResolver();
			idrs_exception exception;
			exception = new idrs_exception();
			uint returnValue = CImageLimits_GetImageMaxResolution(ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}
			return returnValue;
		} // uint GetImageMaxResolution()


		/**
<para>Parameters</para>
<para>[in] uiResolution: Image resolution.</para>
<para>Returns: The maximum height of a character for a given image resolution.</para>
*/
		internal static uint GetCharacterMaxHeight(uint uiResolution)
		{
			SetDllImportResolver();
			idrs_exception exception;
			exception = new idrs_exception();
			uint returnValue = CImageLimits_GetCharacterMaxHeight(uiResolution , ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}
			return returnValue;
		} // uint GetCharacterMaxHeight(uint uiResolution)


		/**
<para>Parameters</para>
<para>[in] uiResolution: Image resolution.</para>
<para>Returns: The maximum height of a line of text for a given image resolution.</para>
*/
		internal static uint GetLineMaxHeight(uint uiResolution)
		{
			SetDllImportResolver();
			idrs_exception exception;
			exception = new idrs_exception();
			uint returnValue = CImageLimits_GetLineMaxHeight(uiResolution , ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}
			return returnValue;
		} // uint GetLineMaxHeight(uint uiResolution)


		/**
<para>Parameters</para>
<para>[in] argPage: The CPage to check.</para>
<para>Returns: true if the image size of the page does not exceed the limits, else false.</para>
*/
		internal static bool CheckPageLimits(CPage argPage)
		{
			SetDllImportResolver();
			idrs_exception exception;
			exception = new idrs_exception();
			int returnValue = CImageLimits_CheckPageLimits((argPage == null ? IntPtr.Zero : argPage.GetPointer()) , ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}
			return (returnValue != 0 ? true : false);
		} // bool CheckPageLimits(CPage argPage)


		/**
<para>Parameters</para>
<para>[in] uiWidth: Page width.</para>
<para>[in] uiHeight: Page height.</para>
<para>Returns: true if the image size of the page does not exceed the limits, else false.</para>
*/
		internal static bool CheckPageLimits(uint uiWidth, uint uiHeight)
		{
			SetDllImportResolver();
			idrs_exception exception;
			exception = new idrs_exception();
			int returnValue = CImageLimits_CheckPageLimits2(uiWidth , uiHeight , ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}
			return (returnValue != 0 ? true : false);
		} // bool CheckPageLimits(uint uiWidth , uint uiHeight)


		/**
<para>Parameters</para>
<para>[in] argPage: The CPage to check.</para>
<para>Returns: true if the resolution of the page does not exceed the limits, else false.</para>
*/
		internal static bool CheckPageResolution(CPage argPage)
		{
			SetDllImportResolver();
			idrs_exception exception;
			exception = new idrs_exception();
			int returnValue = CImageLimits_CheckPageResolution((argPage == null ? IntPtr.Zero : argPage.GetPointer()) , ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}
			return (returnValue != 0 ? true : false);
		} // bool CheckPageResolution(CPage argPage)


		/**
<para>Parameters</para>
<para>[in] uiResolution: Page resolution.</para>
<para>Returns: true if the resolution of the page does not exceed the limits, else false.</para>
*/
		internal static bool CheckPageResolution(uint uiResolution)
		{
			SetDllImportResolver();
			idrs_exception exception;
			exception = new idrs_exception();
			int returnValue = CImageLimits_CheckPageResolution2(uiResolution , ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}
			return (returnValue != 0 ? true : false);
		} // bool CheckPageResolution(uint uiResolution)

	}
}
