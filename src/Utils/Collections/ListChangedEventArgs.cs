using System;

namespace Utils.Collections
{
    /// <summary>
    /// Contexto do evento ListChangedEventHandler
    /// </summary>
    public class ListChangedEventArgs : EventArgs
    {
        private ListChangeType _changeType;
        private object _item;

        /// <summary>
        /// Tipo de mudança ocorrida na lista
        /// </summary>
        public ListChangeType ChangeType
        {
            get { return _changeType; }
        }

        /// <summary>
        /// Item que ocasionou o evento, caso ChangeType==ChangeType.Add então o Item
        /// é o item sendo adicionado.
        /// </summary>
        public object Item
        {
            get { return _item; }
        }

        /// <summary>
        /// Construtor
        /// </summary>
        /// <param name="changeType">tipo de mudanca</param>
        /// <param name="item">item que ocasionou o evento de mudança</param>
        public ListChangedEventArgs(ListChangeType changeType, object item)
        {
            // Item is null for Clear. For Remove it is the object passed in, which may differ from
            // the stored one with the same key.
            _item = item;
            _changeType = changeType;
        }
    }
}
