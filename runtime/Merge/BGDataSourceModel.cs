using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>A data source in the editor settings, with its id</summary>
    [Serializable]
    public class BGDataSourceModel
    {
        [SerializeField] private string id = BGId.NewId.ToString();

        public BGId Id
        {
            get { return BGId.TryParse(id, out var value) ? value : BGId.Empty; }
        }

        public BGDataSource DataSource { get; set; }
    }
}
