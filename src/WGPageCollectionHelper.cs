namespace IDRSNET
{
    using System;

    /// <summary>
    /// Turns a managed <see cref="IPageCollection"/> into the engine's page collection callback object.
    /// </summary>
    internal class WGPageCollectionHelper
        : WrapperGlue, System.IDisposable
    {
        WGPageCollection m_wgPageCollection;
        IPageCollection m_objUserPageCollection;

        // Kept in fields so that they stay alive while the engine may call them.
        WGPageCollection.PtrGetTypeFn m_ptrGetTypeFn = null;
        WGPageCollection.PtrGetAtFn m_ptrGetAtFn = null;
        WGPageCollection.PtrSetAtFn m_ptrSetAtFn = null;
        WGPageCollection.PtrAddTailFn m_ptrAddTailFn = null;
        WGPageCollection.PtrSetPageProcessedFn m_ptrSetPageProcessedFn = null;
        WGPageCollection.PtrGetPageProcessedFn m_ptrGetPageProcessedFn = null;

        internal WGPageCollectionHelper(IPageCollection argPageCollection)
        {
            m_objUserPageCollection = argPageCollection;
            m_wgPageCollection = new WGPageCollection();
            m_ptrGetTypeFn = GetType;
            m_ptrGetAtFn = GetAt;
            m_ptrSetAtFn = SetAt;
            m_ptrAddTailFn = AddTail;
            m_ptrSetPageProcessedFn = SetPageProcessed;
            m_ptrGetPageProcessedFn = GetPageProcessed;
            m_wgPageCollection.Create(m_ptrGetTypeFn, m_ptrGetAtFn, m_ptrSetAtFn, m_ptrAddTailFn, m_ptrSetPageProcessedFn, m_ptrGetPageProcessedFn);
        }

        ~WGPageCollectionHelper()
        {
            Destroy();
        }

        internal void Destroy()
        {
            m_wgPageCollection.Destroy();
        }

        public void Dispose()
        {
            Destroy();

            GC.SuppressFinalize(this);
        }

        internal IntPtr GetPointer()
        {
            return m_wgPageCollection.GetPointer();
        }

        internal IPageCollection GetInstance()
        {
            return m_objUserPageCollection;
        }

        // The callbacks never let an exception escape into native code.

        internal new PageCollectionType GetType()
        {
            try
            {
                return m_objUserPageCollection.GetType();
            }
            catch (Exception)
            {
                return PageCollectionType.Custom;
            }
        }

        // Returns the handle of the page object, which stays owned by the managed page.
        internal IntPtr GetAt(UInt32 uiPageIndex)
        {
            try
            {
                CPage page = m_objUserPageCollection.GetAt(uiPageIndex);
                return page == null ? IntPtr.Zero : page.GetPointer();
            }
            catch (Exception)
            {
                return IntPtr.Zero;
            }
        }

        // The page handle is borrowed for the duration of the call.
        internal void SetAt(UInt32 uiPageIndex, IntPtr argPage)
        {
            try
            {
                m_objUserPageCollection.SetAt(uiPageIndex, argPage == IntPtr.Zero ? null : new CPage(argPage, false));
            }
            catch (Exception)
            {
            }
        }

        // The page handle is borrowed for the duration of the call.
        internal void AddTail(IntPtr argPage)
        {
            try
            {
                m_objUserPageCollection.AddTail(argPage == IntPtr.Zero ? null : new CPage(argPage, false));
            }
            catch (Exception)
            {
            }
        }

        internal void SetPageProcessed(UInt32 uiPageIndex, Int32 argValue)
        {
            try
            {
                m_objUserPageCollection.SetPageProcessed(uiPageIndex, argValue != 0);
            }
            catch (Exception)
            {
            }
        }

        internal Int32 GetPageProcessed(UInt32 uiPageIndex)
        {
            try
            {
                return m_objUserPageCollection.GetPageProcessed(uiPageIndex) ? 1 : 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
