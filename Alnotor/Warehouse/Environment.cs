using System;

namespace Alnotor.Warehouse
{
    /// <summary>
    /// A database's configuration, as read from its Configuration.xml.
    /// </summary>
    public class Environment
    {
        public string Description { get; set; }
        public DateTime Date { get; set; }
        public string Author { get; set; }
    }

    public class Authorization
    {
    }

    /// <summary>
    /// Marks the assembly that holds the warehouse model types for the serializer.
    /// </summary>
    public class WarehouseModelReference
    {
    }
}
