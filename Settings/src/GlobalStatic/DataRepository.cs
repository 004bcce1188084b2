/*
 * A string-to-string dictionary shared through one lazily created instance, so every caller of
 * GetDataRepository sees the same entries.
 */
using System.Collections.Generic;

namespace GlobalStatic
{
    public class DataRepository : Dictionary<string, string>
    {
    }

    public static class DataRepositoryFactory
    {
        private static DataRepository _repository;

        public static DataRepository GetDataRepository()
        {
            if (_repository == null)
            {
                _repository = new DataRepository();
            }
            return _repository;
        }
    }
}
