/*
 * Lets a cell raise a Tapped event carrying an untyped object.
 */
using System;
namespace GarneTec.CustomControls.Cells {

    public interface IContainerCell {
        event EventHandler<Object> Tapped;
    }
}
