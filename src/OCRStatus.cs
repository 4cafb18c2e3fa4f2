namespace BridaTra
{
    /// <summary>
    /// Outcome of the OCR step of a document.
    /// </summary>
    public enum OCRStatus
    {
        OK,
        PageError
    }
}
