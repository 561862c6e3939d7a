/*
 * JSON envelope in which Data carries a successful result and Message an error text. ResponseList
 * only fixes Data to a list.
 */
namespace SERP.Framework.ApiUtils.Responses {
    using System.Collections.Generic;

    public class ResponseObject<T> {
        public T Data { get; set; }
        public string Message { get; set; }
    }

    public class ResponseList<T> : ResponseObject<List<T>> {
    }
}
