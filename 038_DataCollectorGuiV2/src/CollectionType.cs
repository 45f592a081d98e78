namespace DataCollectorGuiV2
{
    /// <summary>The product a MainForm runs as: it sets the window title, the scan-type screen and the run flags.</summary>
    public enum CollectionType
    {
        COLLECTION_TYPE_NORMAL,
        COLLECTION_TYPE_HIPAA,
        COLLECTION_TYPE_PCI,
        COLLECTION_TYPE_GDPR,
        COLLECTION_TYPE_BDR,
        COLLECTION_TYPE_ANALYZER,
        COLLECTION_TYPE_CM_ANALYZER,
        COLLECTION_TYPE_BRIVOLOR_GDPR,
        COLLECTION_TYPE_BRIVOLOR,
        COLLECTION_TYPE_CM_GRC
    }
}
