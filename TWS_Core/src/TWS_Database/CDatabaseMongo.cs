using System;
using System.Linq;
using System.Reflection;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.Conventions;
using MongoDB.Driver;
using TWS_Context;

namespace TWS_Database
{
    /// <summary>
    /// Access to the MongoDB database of the settings (MongoDBConnection, MongoDBName): one collection per
    /// entity type, named after the type; an entity's Guid (or its member marked BsonId) is its _id.
    /// </summary>
    public class CDatabaseMongo
    {
        static readonly object m_lock = new object();
        static IMongoDatabase m_database;

        static IMongoDatabase Database
        {
            get
            {
                lock (m_lock)
                {
                    if (m_database == null)
                    {
                        RegisterClassMaps();
                        var client = new MongoClient(CContext.Settings["MongoDBConnection"]);
                        m_database = client.GetDatabase(CContext.Settings["MongoDBName"]);
                    }
                    return m_database;
                }
            }
        }

        /// <summary>
        /// Entities keep the members they know and skip the rest; those with a Guid are keyed by it.
        /// </summary>
        static void RegisterClassMaps()
        {
            var pack = new ConventionPack { new IgnoreExtraElementsConvention(true), new IgnoreIfNullConvention(true) };
            ConventionRegistry.Register("TWS_Database", pack, type => type.Namespace != null && type.Namespace.StartsWith("TWS_Database"));
            foreach (Type type in typeof(CDatabaseMongo).Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition
                && t.Namespace != null && t.Namespace.StartsWith("TWS_Database")))
            {
                var key = type.GetProperties().FirstOrDefault(p => p.IsDefined(typeof(BsonIdAttribute))) ?? type.GetProperty("Guid");
                if (key == null || key.PropertyType != typeof(string) || BsonClassMap.IsClassMapRegistered(type))
                    continue;
                var map = new BsonClassMap(type);
                map.AutoMap();
                map.SetIdMember(map.GetMemberMap(key.Name));
                BsonClassMap.RegisterClassMap(map);
            }
        }

        public void Initialize()
        {
            Database.RunCommand<BsonDocument>(new BsonDocument("ping", 1));
        }

        /// <summary>
        /// The member that keys the entities of T: its Guid, or the member marked BsonId.
        /// </summary>
        public static BsonMemberMap KeyOf<T>()
        {
            IMongoDatabase registered = Database; // the entities' class maps are registered with the connection
            return BsonClassMap.LookupClassMap(typeof(T)).IdMemberMap;
        }

        public IMongoCollection<T> getCollection<T>()
        {
            return Database.GetCollection<T>(typeof(T).Name);
        }

        /// <summary>
        /// Compacts the collection of T.
        /// </summary>
        public CResult Clean<T>()
        {
            var result = new CResult();
            try
            {
                var reply = Database.RunCommand<BsonDocument>(new BsonDocument("compact", typeof(T).Name));
                result.Ok = true;
                result.InfoMessage = reply.ToString();
            }
            catch (Exception ex)
            {
                result.ErrorMessage = ex.Message;
            }
            return result;
        }
    }
}
