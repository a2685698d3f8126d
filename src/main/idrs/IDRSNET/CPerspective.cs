/*
 * Wraps a native perspective operation on images. The class derives from CImageOperation and
 * forwards all work to a WGPerspective instance. The public constructor creates the native object
 * from a CIDRS instance and passes the returned pointer to the base. DetectDocumentCorners returns
 * the same CPerspectiveCorners type that CorrectPerspective accepts, so the two calls can be
 * chained. CropToDocumentArea is read and written through the wrapper. Every call keeps this
 * object and its arguments alive with GC.KeepAlive until the wrapper returns, and Dispose or the
 * finalizer destroys the native object once.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace IDRSNET
{
    using static palDelegates;
    // global class CPerspective
    public class CPerspective : CImageOperation, IDisposable 
    {
        /// <summary>
        /// Null after Dispose or finalization, so any member called later throws
        /// NullReferenceException.
        /// </summary>
        private WGPerspective m_wgInstance;
        private bool m_disposedValue;

        #region Internal

        // Create the Class from Pointer ( Used to call memebers derived from this class )
        internal CPerspective(IntPtr ptr, bool isFromCreate = false) : base( ptr, false)
        {
            m_wgInstance = new WGPerspective( ptr, isFromCreate);
        }
        #endregion

        // Constructor calls constructor of imported dll function
        public CPerspective(
            CIDRS objIdrs
            )
            : base( IntPtr.Zero, false) 
        {
            try
            {
                m_wgInstance = new WGPerspective();
                IntPtr ptr = m_wgInstance.Create(
                        objIdrs
                    );
                // Only the base copy is set here; the wrapper keeps the pointer as its own Create
                // left it.
                base.SetPointer( ptr);
            }
            finally
            {
                GC.KeepAlive(objIdrs);
                GC.KeepAlive(this);
            }
        }

        // Destructor calls destructor of imported dll function
        ~CPerspective()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        public override void Dispose()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
            // Called even when already disposed, so a repeat call only repeats this step.
            GC.SuppressFinalize(this);
        }
        #region Internal

        internal override IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        internal override void SetPointer( IntPtr ptr)
        {
            m_wgInstance.SetPointer( ptr);
            // Keeps the base in step with the wrapper, because GetPointer reads only the wrapper's
            // copy.
            base.SetPointer( ptr);
        }
        #endregion



        #region Constructor

        // Creates an instance of the CPerspective.
        internal CPerspective()
            : base( IntPtr.Zero, false) 
        {
            // No Create call is made, so this constructor builds no native object, and the base
            // keeps the IntPtr.Zero it was given.
            m_wgInstance = new WGPerspective();
        }
    
    
        #endregion

        #region API

        public CPerspectiveCorners DetectDocumentCorners(
            CImage argImage
            )
        {
            try
            {
                // Returns the corners as the wrapper produces them; the caller can edit them
                // before passing them to CorrectPerspective.
                return m_wgInstance.DetectDocumentCorners(
                        argImage
                    );
            }
            finally
            {
                GC.KeepAlive(argImage);
                GC.KeepAlive(this);
            }
        }

        public void CorrectPerspective(
            CImage argImage,
            CPerspectiveCorners stPerspectiveCorners
            )
        {
            try
            {
                // The method returns nothing, so any result must reach the caller through
                // argImage.
                m_wgInstance.CorrectPerspective(
                        argImage,
                        stPerspectiveCorners
                    );
            }
            finally
            {
                GC.KeepAlive(argImage);
                GC.KeepAlive(stPerspectiveCorners);
                GC.KeepAlive(this);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read and written straight through the wrapper; no value is cached on the managed side.
        /// </summary>
        public bool CropToDocumentArea
        {
            get
            {
                try
                {
                    return m_wgInstance.GetCropToDocumentArea();
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
            set
            {
                try
                {
                    m_wgInstance.SetCropToDocumentArea(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

    
        #endregion
    }
}
