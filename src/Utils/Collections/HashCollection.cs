using System;
using System.Collections;
using System.Collections.Generic;

namespace Utils.Collections
{
    /// <summary>
    /// Delegate que contexto para o evento que irá ser disparado quando um item for modificado na coleção
    /// </summary>
    /// <param name="sender">quem fez a chamada</param>
    /// <param name="e">o contexto do evento contencindo informações do ocado</param> 
    public delegate void ListChangedEventHandler(object sender, ListChangedEventArgs e);

    /// <summary>
    /// Clear events carry a null Item.
    /// </summary>
    public enum ListChangeType
    {
        Remove,
        Clear,
        Add
    }

    
    /// <summary>
    /// HashCollection é uma implementação de Dictionary para representar um tabela Hash
    /// baseando-se na implementação da interface ICollection<T>
    /// </summary>
    /// <typeparam name="T">tipo genérico item da tabela hash</typeparam>
    public abstract class HashCollection<T> : ICollection<T>
    {
        //evento associado para mudancas na classe
        private ListChangedEventHandler _event;

        //Tabela hash para armazenamento dos itens garantindo Ordering=InsertNoOrder
        private Hashtable _innerList;

        /// <summary>
        /// Keys come from GetHashCode(T). They must be non-null and unique because Hashtable.Add
        /// throws otherwise. A stored item's key must not change, or Contains and Remove will miss
        /// it.
        /// </summary>
        public HashCollection()
        {
            //inicializar as variaveis de estancias
            _event = null;
            // Hashtable order depends on key hashes, so enumeration is not insertion order and can
            // shift as items are added.
            _innerList = new Hashtable();
        }

        /// <summary>
        /// a chamada deste método se ocorrer mudança dos itens da lista
        /// </summary>
        /// <param name="e">contexto da mudança</param>
        protected virtual void OnListChaned(ListChangedEventArgs e)
        {
            // Handlers run synchronously after the table has changed. An exception from a handler
            // reaches the caller with the change already applied.
            if (_event != null)
            {
                _event(this, e);
            }
        }

        /// <summary>
        /// Encontrar o item de acordo com chave
        /// </summary>
        /// <param name="key">valor do item</param>
        /// <returns>Item relacionado a chave</returns>
        protected T FindValue(object key)
        {
            // An absent key gives null for reference types; for a value-type T the cast throws.
            return (T)_innerList[key];
        }

        /// <summary>
        /// obter a chave do item
        /// </summary>
        /// <param name="item">item da coleção</param>
        /// <returns>valor da chave</returns>
        protected abstract object GetHashCode(T item);

        #region ICollection<T> Members

        /// <summary>
        /// Adicionar um item a coleção
        /// </summary>
        /// <param name="item">item para ser adicionado</param>
        public void Add(T item)
        {
            //avalia a chave
            object key = GetHashCode(item);
            //adiciona o item a tabela       
            _innerList.Add(key, item);

            //dispara o evento
            OnListChaned(new ListChangedEventArgs(ListChangeType.Add, item));
        }

        /// <summary>
        /// limpa os itens a coleção
        /// </summary>
        public void Clear()
        {
            // One event covers all removed items, so handlers do not see each one.
            _innerList.Clear();

            //dispara o evento
            OnListChaned( new ListChangedEventArgs( ListChangeType.Clear, null ) );
        }

        /// <summary>
        /// Verifica se o item existe na coleção
        /// </summary>
        /// <param name="item">valor do item a ser validado</param>
        /// <returns>
        /// Retorna true caso o item exista na coleção ou False caso contrário
        /// </returns>
        public bool Contains(T item)
        {
            // Membership is by derived key only, so a different object with an equal key counts as
            // present.
            return _innerList.Contains(GetHashCode(item));
        }

        /// <summary>
        /// Values are copied in hashtable order; the array must have Count slots from arrayIndex.
        /// </summary>
        public void CopyTo(T[] array, int arrayIndex)
        {
            _innerList.Values.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _innerList.Count; }
        }

        /// <summary>
        /// indica se coleção é somente de leitura
        /// </summary>
        public bool IsReadOnly
        {
            // The table is created writable in the constructor and never replaced, so this is
            // false.
            get { return _innerList.IsReadOnly; }
        }

        /// <summary>
        /// Removes by the item's derived key, so any object with the same key removes the stored
        /// one. A key that is not stored gives false and raises no event.
        /// </summary>
        public bool Remove(T item)
        {
            if (!Contains(item))
                return false;

            //retira o item da tabela
            _innerList.Remove(GetHashCode(item));

            //dispara o evento
            OnListChaned(new ListChangedEventArgs(ListChangeType.Remove, item) );

            return true;
        }

        /// <summary>
        /// Hashtable order. Changing the collection while enumerating makes the enumerator throw
        /// InvalidOperationException.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            foreach (DictionaryEntry item in _innerList)
            {
                yield return (T)item.Value;
            }
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Same sequence as the generic enumerator.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            foreach (DictionaryEntry item in _innerList)
            {
                yield return (T)item.Value;
            }
        }

        #endregion

        #region ICollection<T> Members

        /// <summary>
        /// Evento disparado se houver mudança nos itens da coleção
        /// </summary>
        /// <example>
        /// Este exemplo utilzia a implementação da suporte a eventos na classe HashCollection<T>
        /// namespace
        /// {
        ///     //tipo do item da colecao
        ///     public class DataItem
        ///     {
        ///         public string Name
        ///         {
        ///             get; set;
        ///         }
        ///     }
        /// 
        ///     //tipo generico da colecao
        ///     public class DataItemCollection : HashCollection<DataItem>
        ///     {
        ///         protected override object GetHashCode( DataItem item )
        ///         {
        ///             return item.Name;
        ///         }
        ///     }
        /// }
        /// 
        /// public class Example
        /// {
        ///     public Example( )
        ///     {
        ///         //cria a nova coleção
        ///         var list = new DataItemCollection( );
        ///             
        ///         //registra a chamada para o evento quando a coleção mudar.                        
        ///         list.ListChanged += new ListChangedEventHandler( list_ListChanged );
        ///     }
        /// 
        ///     void list_ListChanged( object sender, ListChangedEventArgs e )
        ///     {
        ///         //Verifica qual tipo de mudança ocorreu
        ///         switch ( e.ChangeType )
        ///         {
        ///             //adicicionado item a coleção
        ///             case ListChangeType.Add:
        ///             {
        ///                 //obtem o item sendo adicionado a coleção
        ///                 DataItem item = ( DataItem )e.Item;
        ///                 break;
        ///             }
        ///             //limpado os itens da coleção
        ///             case ListChangeType.Clear:
        ///             {
        ///                 //Não existe item para este evento e e.Item é igual a null
        ///                 break;
        ///             }
        ///             //remove um item da coleção
        ///             case ListChangeType.Remove:
        ///             {
        ///                 //obtem o item sendo removido da coleção
        ///                 break;
        ///             }
        ///         }
        ///     }
        /// }
        /// 
        /// 
        /// </example>
        public event ListChangedEventHandler ListChanged
        {
            // Handlers are combined on a private delegate without locking, so subscribe from one
            // thread at a time.
            add
            {
                _event += value;
            }
            remove
            {
                _event -= value;
            }
        }

        #endregion
    }
}
