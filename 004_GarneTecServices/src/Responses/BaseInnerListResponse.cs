/*
 * Readers go Result.LoginResponseListModel.ResponseListModel to reach the items, and any of these
 * levels may be null.
 */
using System.Collections.Generic;

namespace GarneTec.Services.Responses
{
    public class BaseInnerListResponse<T>
    {
        public InnerListResult<T> Result { get; set; }
    }

    public class InnerListResult<T>
    {
        public bool IsOk { get; set; }

        public InnerList<T> LoginResponseListModel { get; set; }
    }

    public class InnerList<T>
    {
        public List<T> ResponseListModel { get; set; }
    }
}
