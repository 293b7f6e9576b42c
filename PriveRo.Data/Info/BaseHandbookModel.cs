/*
 * Generic envelope for a reference catalog: a list of T items with a version and a last-modified
 * time.
 */
using System;
using System.Collections.Generic;

namespace PriveRo.Data.Info
{
    public class BaseHandbookModel<T>
    {
        public string Version { get; set; }
        public DateTime LastModified { get; set; }
        public List<T> Catalog { get; set; }
    }
}
