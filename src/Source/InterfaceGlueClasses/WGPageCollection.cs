/*
 * Implements IPageCollection by forwarding each call to an inner WGPageCollection built from the
 * given pointer and ownership flag. Dispose and the finalizer share m_disposedValue, so the inner
 * Destroy runs at most once, after which the inner instance is dropped.
 */
using System;
using Microsoft.Win32.SafeHandles;


namespace IDRSNET;

internal class WGPageCollectionImplement : IPageCollection, IDisposable
{
    private WGPageCollection? m_wgInstance;

    private bool m_disposedValue = false;

    public WGPageCollectionImplement(IntPtr ptr, bool isFromCreate = false)
    {
        m_wgInstance = new WGPageCollection(ptr, isFromCreate);
    }

    /// <summary>
    /// Finalizer path that runs Destroy only if Dispose has not already done so.
    /// </summary>
    ~WGPageCollectionImplement() 
    {
        if (!m_disposedValue) 
       {
            m_wgInstance.Destroy();
            m_wgInstance = null;
            m_disposedValue = true;
        }
    }

    public void Dispose()
    {
        if (!m_disposedValue) 
        {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true; 
        }
        // Runs even when the object is already disposed, so a repeated Dispose only repeats this
        // step.
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Hides object.GetType and returns the collection's PageCollectionType from the inner
    /// instance.
    /// </summary>
    public virtual PageCollectionType GetType()
    {
        return m_wgInstance.GetType();
    }

    public virtual CPage GetAt(uint uiPageIndex)
    {
        return m_wgInstance.GetAt(uiPageIndex);
    }

    public virtual void SetAt(uint uiPageIndex, CPage argPage)
    {
        m_wgInstance.SetAt(uiPageIndex, argPage);
    }

    public virtual void AddTail(CPage argPage)
    {
        m_wgInstance.AddTail(argPage);
    }

    public virtual void SetPageProcessed(uint uiPageIndex, bool argValue)
    {
        m_wgInstance.SetPageProcessed(uiPageIndex, argValue);
    }

    public virtual bool GetPageProcessed(uint uiPageIndex)
    {
        return m_wgInstance.GetPageProcessed(uiPageIndex);
    }
}
