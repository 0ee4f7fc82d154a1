/*
 * Carries three values set once by the constructor: a file header, a revision list and a
 * full-revision flag. The private setters keep outside code from replacing them.
 */
using System.Collections.Generic;
using TalreRix.GuiTool.Engine.Downloading;
using TalreRix.SharedLocalBLL.DAL;
using TalreRix.SharedLocalBLL.DALSerializable;

namespace TalreRix.GuiTool.Wizards
{
    public class LocalFileInfo
    {
        #region Getters
        /// <summary>
        /// Ревизии
        /// </summary>
        public IList<SmallRevInfo> Revisions { get; private set; }
        /// <summary>
        /// Заголовок файла хранения
        /// </summary>
        public TransStorageInfo Header { get; private set; }
        /// <summary>
        /// Имеется ли полная облачная ревизия
        /// </summary>
        public bool HasFullRevision { get; private set; }
        #endregion

        /// <summary>
        /// The list is stored by reference, not copied, so changes the caller makes to it later
        /// show through Revisions.
        /// </summary>
        public LocalFileInfo(bool hasFullRevision, TransStorageInfo fileHeader, IList<SmallRevInfo> revisions)
        {
            HasFullRevision = hasFullRevision;
            Header = fileHeader;
            Revisions = revisions;
        }
    }
}
