/*
 * Contracts for a picture item and a grid column of picture cells, whose Cells collection yields
 * each PictureBoxGridColumn.PictureBoxGridCell by index or by enumeration.
 */
namespace BelreLio.UI.Components
{
    /// <summary>
    /// Internal contract. Picture is the image that the item shows.
    /// </summary>
    interface IPictureBox
    {
        DataBind DataBind { get; set; }
        string Picture { get; set; }
    }
    interface IPictureBoxGridCell : IGridCell
    {
        /// <summary>
        /// A grid cell carries its picture as Value rather than Picture.
        /// </summary>
        string Value { get; set; }
    }
    interface IPictureBoxGridCells : IGridCells
    {
        PictureBoxGridColumn.PictureBoxGridCell this[int cellIndex] { get; }
        System.Collections.Generic.IEnumerator<PictureBoxGridColumn.PictureBoxGridCell> GetEnumerator();
    }
    interface IPictureBoxGridColumn : IGridColumn
    {
        PictureBoxGridColumn.PictureBoxGridCells Cells { get; }
    }
}
