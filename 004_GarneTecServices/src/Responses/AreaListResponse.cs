/*
 * Area lists sit one level shallower than BaseInnerListResponse: Result.LoginResponseListModel is
 * the list itself.
 */
using System.Collections.Generic;

namespace GarneTec.Services.Responses
{
    public class AreaListResponse<T>
    {
        public AreaListResult<T> Result { get; set; }
    }

    public class AreaListResult<T>
    {
        public bool IsOk { get; set; }

        public List<T> LoginResponseListModel { get; set; }
    }
}
