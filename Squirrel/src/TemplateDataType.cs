namespace Squirrel
{
    /// <summary>
    /// What a template file is for, as XmlUtils.GetTemplateType reads it.
    /// </summary>
    public enum TemplateDataType
    {
        Unknown,
        Wrong,
        FilesTemplate,
        MenuTemplate,
        HtmlContainer
    }
}
