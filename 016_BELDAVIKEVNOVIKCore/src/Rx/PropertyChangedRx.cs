using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Linq;

namespace BELDAVIK.EVNOVIK.Core.Rx
{
    /// <summary>
    /// Property and collection change notifications as observables, used by the screen models of
    /// BELDAVIK.EVNOVIK: a property's new values, any property change, and changes of a property
    /// on the items of a collection (reported as Replace of that item) together with the
    /// collection's own Add/Remove/Reset.
    /// </summary>
    public static class PropertyChangedRx
    {
        public static IObservable<TProperty> OnPropertyChanges<TSource, TProperty>(this TSource source, Expression<Func<TSource, TProperty>> property)
            where TSource : INotifyPropertyChanged
        {
            var name = ((MemberExpression)(property.Body is UnaryExpression u ? u.Operand : property.Body)).Member.Name;
            var getter = property.Compile();
            return Observable.FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(
                    h => source.PropertyChanged += h, h => source.PropertyChanged -= h)
                .Where(e => string.IsNullOrEmpty(e.EventArgs.PropertyName) || e.EventArgs.PropertyName == name)
                .Select(e => getter(source));
        }

        public static IObservable<TSource> OnAnyPropertyChanges<TSource>(this TSource source)
            where TSource : INotifyPropertyChanged
        {
            return Observable.FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(
                    h => source.PropertyChanged += h, h => source.PropertyChanged -= h)
                .Select(e => source);
        }

        /// <summary>The collection's own changes (add, remove, replace, move, reset).</summary>
        public static IObservable<CollectionItemChange<T>> CollectionChanges<T>(this ObservableCollection<T> collection)
        {
            return Observable.FromEventPattern<NotifyCollectionChangedEventHandler, NotifyCollectionChangedEventArgs>(
                    h => collection.CollectionChanged += h, h => collection.CollectionChanged -= h)
                .Select(e => new CollectionItemChange<T>(e.EventArgs.Action,
                    e.EventArgs.NewItems?.Cast<T>().ToList() ?? new List<T>(), e.EventArgs.OldItems?.Cast<T>().ToList() ?? new List<T>()));
        }

        /// <summary>Any change of the collection or of any property of its items.</summary>
        public static IObservable<CollectionItemChange<T>> OnAnyCollectionItemChange<T>(this IList<T> collection)
            where T : INotifyPropertyChanged
        {
            return collection.OnCollectionItemPropertyChange<T, object>(null);
        }

        public static IObservable<CollectionItemChange<T>> OnCollectionItemPropertyChange<T, TProperty>(this IList<T> collection, Expression<Func<T, TProperty>> property)
            where T : INotifyPropertyChanged
        {
            // A null property watches every property of the items.
            var name = property == null ? null : ((MemberExpression)(property.Body is UnaryExpression u ? u.Operand : property.Body)).Member.Name;
            return Observable.Create<CollectionItemChange<T>>(observer =>
            {
                var watched = new HashSet<T>();
                PropertyChangedEventHandler itemChanged = (sender, e) =>
                {
                    if (name == null || string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)
                    {
                        var item = (T)sender;
                        observer.OnNext(new CollectionItemChange<T>(NotifyCollectionChangedAction.Replace, new List<T> { item }, new List<T> { item }));
                    }
                };
                Action<T> watch = item => { if (item != null && watched.Add(item)) item.PropertyChanged += itemChanged; };
                Action<T> unwatch = item => { if (item != null && watched.Remove(item)) item.PropertyChanged -= itemChanged; };
                NotifyCollectionChangedEventHandler collectionChanged = (sender, e) =>
                {
                    if (e.Action == NotifyCollectionChangedAction.Reset)
                    {
                        watched.ToList().ForEach(unwatch);
                        collection.ToList().ForEach(watch);
                    }
                    e.OldItems?.Cast<T>().ToList().ForEach(unwatch);
                    e.NewItems?.Cast<T>().ToList().ForEach(watch);
                    observer.OnNext(new CollectionItemChange<T>(e.Action,
                        e.NewItems?.Cast<T>().ToList() ?? new List<T>(), e.OldItems?.Cast<T>().ToList() ?? new List<T>()));
                };
                var notifying = (INotifyCollectionChanged)collection;
                collection.ToList().ForEach(watch);
                notifying.CollectionChanged += collectionChanged;
                return () =>
                {
                    notifying.CollectionChanged -= collectionChanged;
                    watched.ToList().ForEach(unwatch);
                };
            });
        }
    }

    /// <summary>Names of the collection changes: an item whose property changed is reported as Update.</summary>
    public static class ChangeAction
    {
        public const NotifyCollectionChangedAction Update = NotifyCollectionChangedAction.Replace;
    }

    /// <summary>A change of a collection or of one of its items (Replace).</summary>
    public class CollectionItemChange<T>
    {
        public CollectionItemChange(NotifyCollectionChangedAction action, IList<T> newItems, IList<T> oldItems)
        {
            Action = action;
            NewItems = newItems;
            OldItems = oldItems;
        }

        public NotifyCollectionChangedAction Action { get; }

        public IList<T> NewItems { get; }

        public IList<T> OldItems { get; }
    }
}
