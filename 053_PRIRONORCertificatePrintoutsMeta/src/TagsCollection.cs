/*
 * An immutable, duplicate-free set of non-empty tag strings. Each tag is wrapped in a
 * HashcodeStringWrapper created with StringCase.Insensitive, and the wrapper's equality drives
 * de-duplication, lookup and removal. Add and remove operations never change an instance. The Try
 * methods report whether anything changed and hand back a new collection, while the plain methods
 * return that new collection or the current one unchanged. Parse and ToString convert to and from
 * a comma-separated string, with commas inside tags escaped as "\,".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using PRIRONOR.ValueMap;

namespace PRIRONOR.CertificatePrintouts.MetaInfo
{
    public class TagsCollection : IReadOnlyCollection<string>
    {
        public static readonly TagsCollection Empty = new TagsCollection();
        private static readonly Regex SplitRegex = new Regex(@"(?<!\\),");
        
        /// <summary>
        /// Holds no duplicates: the public constructors pass their input through Distinct, and the
        /// private one only receives arrays that already meet this rule.
        /// </summary>
        private readonly HashcodeStringWrapper[] _tags;

        public TagsCollection(params string[] initial) : this((IEnumerable<string>)initial)
        {
            
        }
        
        /// <summary>
        /// A null or empty entry throws ArgumentNullException when ToArray runs the query.
        /// </summary>
        public TagsCollection(IEnumerable<string> initial)
        {
            if(initial == null) throw new ArgumentNullException(nameof(initial));
            _tags = initial
               .Select(x => 
               {
                   if (string.IsNullOrEmpty(x)) throw new ArgumentNullException(nameof(initial));
                   return new HashcodeStringWrapper(x, StringCase.Insensitive);
               })
                .Distinct()
                .ToArray();
        }
        
        /// <summary>
        /// Skips validation and de-duplication, so callers must pass an array without duplicates.
        /// </summary>
        private TagsCollection(HashcodeStringWrapper[] sourceTags) => _tags = sourceTags;

        
        
        public IEnumerator<string> GetEnumerator() => _tags.Select(x => x.Value).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        
        public override string ToString()
        {
            return _tags.Length == 0 ? string.Empty : string.Join(",", _tags.Select(x => x.Value.Replace(",", "\\,")));
        }

        public static TagsCollection Parse(string value)
        {
            if (string.IsNullOrEmpty(value)) return Empty;
           
            // Splits on commas not preceded by a backslash, drops empty pieces and unescapes "\,".
            // For example, "a,b\,c,,d" gives "a", "b,c" and "d", and ToString turns them back into
            // "a,b\,c,d".
            return new TagsCollection(SplitRegex
               .Split(value)
               .Where(x=>!string.IsNullOrEmpty(x))
               .Select(x=>x.Replace("\\,", ",")));
        }
        
        public TagsCollection Add(string tag)
        {
            if (TryAdd(tag, out var newCollection)) return newCollection;
            return this;
        }

        /// <returns><c>True</c> if tag was succesfully added, <c>false</c> if such tag
        /// already exists</returns>
        public bool TryAdd(string tag, out TagsCollection collection)
        {
            // A null or empty tag throws. An existing tag returns false with a null collection, so
            // check the result before using the collection.
            if(string.IsNullOrEmpty(tag)) throw new ArgumentNullException(nameof(tag));

            if (Contains(tag))
            {
                collection = null;
                return false;
            }

            collection = new TagsCollection(_tags.Concat(new[] {new HashcodeStringWrapper(tag, StringCase.Insensitive)}).ToArray());
            return true;
        }
        
        public TagsCollection AddMany(params string[] tags) => AddMany((IEnumerable<string>) tags);
        
        public TagsCollection AddMany(IEnumerable<string> tags)
        {
            if(tags == null) throw new ArgumentNullException(nameof(tags));

            if (TryAddMany(tags, out var newCollection))
                return newCollection;
            return this;
        }
        
        public bool TryAddMany(IEnumerable<string> tags, out TagsCollection collection)
        {
            if(tags == null) throw new ArgumentNullException(nameof(tags));

            var addCandidates = tags.Select(x =>
            {
                if (string.IsNullOrEmpty(x)) throw new ArgumentNullException(nameof(tags));
                return new HashcodeStringWrapper(x, StringCase.Insensitive);
            });

            // Candidates are validated lazily while ToArray runs, so an empty entry throws at that
            // point. Success is judged by length: if Distinct leaves no more items than before,
            // nothing new was added and the collection is null.
            var finalArray = _tags.Concat(addCandidates).Distinct().ToArray();

            if (finalArray.Length <= _tags.Length)
            {
                collection = null;
                return false;
            }

            collection = new TagsCollection(finalArray);
            return true;
        }

        /// <summary>
        /// Returns false for null or empty instead of throwing, unlike the Add and Remove methods.
        /// </summary>
        public bool Contains(string tag) =>
            !string.IsNullOrEmpty(tag) && _tags.Contains(new HashcodeStringWrapper(tag, StringCase.Insensitive));

        public TagsCollection Remove(string tag)
        {
            if (TryRemove(tag, out var newCollection))
                return newCollection;
            return this;
        }

        public bool TryRemove(string tag, out TagsCollection collection)
        {
            if(string.IsNullOrEmpty(tag)) throw new ArgumentNullException(nameof(tag));

            if (!Contains(tag))
            {
                collection = null;
                return false;
            }

            collection = new TagsCollection(_tags.Except(new [] {new HashcodeStringWrapper(tag, StringCase.Insensitive)}).ToArray());
            return true;
        }


        public int Count => _tags.Length;
    }
}
