/*
 * Declares one page of a form template: template id, int page number, image Url, pixel-style Width
 * and Height, separate PaperWidth and PaperHeight ints, and dates.
 */
using CoreWebApi.Models.Interface;
using MessagePack;
using System;

namespace CoreWebApi.Models.Interface
{
    public interface IFormPageTemplate
    {
        DateTime CreatedDate { get; set; }
        string FormTemplateId { get; set; }
        /// <summary>
        /// Height and Width form one int pair and PaperHeight and PaperWidth another; no unit or
        /// link between them is declared.
        /// </summary>
        int Height { get; set; }
        string Id { get; set; }
        int Page { get; set; }
        int PaperHeight { get; set; }
        int PaperWidth { get; set; }
        DateTime SyncedDate { get; set; }
        string Url { get; set; }
        int Width { get; set; }
    }
}
