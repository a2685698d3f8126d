/*
 * Offers four static ApplySignature overloads. Each forwards a document, a password, a digital
 * signature and update parameters to WGPdfOperation and returns its IDRS_ERROR result unchanged.
 * Two overloads take file paths and two take streams. In each pair, one takes a separate input and
 * output and the other takes a single document. No argument is checked or converted here. Every
 * overload wraps the call in try/finally and calls GC.KeepAlive on each argument, so none of them
 * can be collected while the forwarded call is running.
 */
using System;
using System.Runtime.CompilerServices;

namespace IDRSNET
{
    using static palDelegates;
    // global class CPdfOperation
    public class CPdfOperation 
    {
        public static IDRS_ERROR ApplySignature
        (
            string strInputFilePath,
            string strOutputFilePath,
            string strPassword,
            CDigitalSignature argDigitalSignature,
            CPdfUpdateParams argPdfUpdateParams
        )
        {
            try
            {
                // The error code is returned directly, so callers must inspect it; nothing here
                // turns a failure into an exception.
                return WGPdfOperation.ApplySignature(
                        strInputFilePath,
                        strOutputFilePath,
                        strPassword,
                        argDigitalSignature,
                        argPdfUpdateParams
                    );
            }
            finally
            {
                GC.KeepAlive(strInputFilePath);
                GC.KeepAlive(strOutputFilePath);
                GC.KeepAlive(strPassword);
                GC.KeepAlive(argDigitalSignature);
                GC.KeepAlive(argPdfUpdateParams);
            }
        }

        public static IDRS_ERROR ApplySignature
        (
            string strDocumentFilePath,
            string strPassword,
            CDigitalSignature argDigitalSignature,
            CPdfUpdateParams argPdfUpdateParams
        )
        {
            try
            {
                // Unlike the first overload, only one path is passed, with no separate output
                // path.
                return WGPdfOperation.ApplySignature(
                        strDocumentFilePath,
                        strPassword,
                        argDigitalSignature,
                        argPdfUpdateParams
                    );
            }
            finally
            {
                GC.KeepAlive(strDocumentFilePath);
                GC.KeepAlive(strPassword);
                GC.KeepAlive(argDigitalSignature);
                GC.KeepAlive(argPdfUpdateParams);
            }
        }

        public static IDRS_ERROR ApplySignature
        (
            System.IO.Stream argInputStream,
            System.IO.Stream argOutputStream,
            string strPassword,
            CDigitalSignature argDigitalSignature,
            CPdfUpdateParams argPdfUpdateParams
        )
        {
            try
            {
                // The streams are passed as given; nothing here opens, rewinds or closes them, so
                // their position and lifetime stay with the caller.
                return WGPdfOperation.ApplySignature(
                        argInputStream,
                        argOutputStream,
                        strPassword,
                        argDigitalSignature,
                        argPdfUpdateParams
                    );
            }
            finally
            {
                GC.KeepAlive(argInputStream);
                GC.KeepAlive(argOutputStream);
                GC.KeepAlive(strPassword);
                GC.KeepAlive(argDigitalSignature);
                GC.KeepAlive(argPdfUpdateParams);
            }
        }

        public static IDRS_ERROR ApplySignature
        (
            System.IO.Stream argDocumentStream,
            string strPassword,
            CDigitalSignature argDigitalSignature,
            CPdfUpdateParams argPdfUpdateParams
        )
        {
            try
            {
                // Stream form of the single-path overload: one stream is passed in place of an
                // input and output pair.
                return WGPdfOperation.ApplySignature(
                        argDocumentStream,
                        strPassword,
                        argDigitalSignature,
                        argPdfUpdateParams
                    );
            }
            finally
            {
                GC.KeepAlive(argDocumentStream);
                GC.KeepAlive(strPassword);
                GC.KeepAlive(argDigitalSignature);
                GC.KeepAlive(argPdfUpdateParams);
            }
        }
    }
}
