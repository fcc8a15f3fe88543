/*
 * Keeps an in-memory list of video-conference rooms and the peer ids in each, shared by all
 * controller instances through a static list that is locked on every access. Clients add and
 * remove peers by room name and ask whether a room is open, meaning it holds a peer id containing
 * TWS. All three endpoints allow any origin, header and method through CORS. Rooms are created but
 * never removed from the list, only emptied of peers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using System.Net.Http.Headers;

using System.Web.Http.Cors;
using TWS_Constants;
using TWS_Factory;
using TWS_Database;
using TWS_Context;
using TWS_Logger;

namespace DranoNex
{
    public class TWS_VideoConfWebApiController : ApiController
    {
        /// <summary>
        /// Static, so every request and every controller instance sees the same rooms.
        /// </summary>
        static List<Room> roomList = new List<Room>();
        class Room
        {
            public string Name { get; set; }
            public List<string> PeerIds { get; set; } = new List<string>();

        }

        public TWS_VideoConfWebApiController()
        {
            CFactory.Init();
        }

        [HttpGet]
        public string TWS_Test(string username)
        {
            return "test";
        }

        [HttpGet]
        [EnableCors(headers: "*", methods: "*", origins: "*")]
        public bool TWS_IsOpenRoom(string room)
        {
            try
            {
                lock (roomList)
                {
                    var openRoom = roomList.FirstOrDefault(r => r.Name == room);
                    if(openRoom != null)
                    {
                        // Any peer id containing the substring TWS counts, including the
                        // TWSV5-prefixed form that TWS_RemoveRoom also clears.
                        if(openRoom.PeerIds.Any(s => s.Contains("TWS")))
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
                return false;                
            }
            return false;
        }

        [HttpGet]
        [EnableCors(headers: "*", methods: "*", origins: "*")]
        public string TWS_AddRoom(string Room, string PeerId)
        {
            try
            {
                lock (roomList)
                {
                    // Creates the room with its first peer, or adds the peer to an existing room
                    // if it is not there yet. So each room name and each peer id within a room
                    // appear at most once.
                    if (roomList.Find(r => r.Name == Room) == null)
                    {
                        roomList.Add(new Room { Name = Room, PeerIds = new List<string> { PeerId } });
                    }
                    else if (!roomList.First(r => r.Name == Room).PeerIds.Contains(PeerId))
                    {
                        roomList.First(r => r.Name == Room).PeerIds.Add(PeerId);
                    }
                }
                return "OK";
            }
            catch (Exception ex)
            {
                // Only the message is logged here, and the caller gets KO.
                CLogger.Error(ex.Message);
                return "KO";
            }
        }


        [HttpGet]
        [EnableCors(headers: "*", methods: "*", origins: "*")]
        public string TWS_RemoveRoom(string Room, string PeerId)
        {
            try
            {
                lock (roomList)
                {
                    if (roomList.Find(r => r.Name == Room) != null)
                    {
                        // Removes both the plain peer id and its TWSV5-prefixed form, so a peer
                        // registered either way leaves. An unknown room changes nothing and still
                        // returns OK.
                        roomList.First(r => r.Name == Room).PeerIds.RemoveAll(p => p == PeerId);
                        roomList.First(r => r.Name == Room).PeerIds.RemoveAll(p => p == "TWSV5" + PeerId);
                    }
                }
                return "OK";
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
                return "KO";
            }
        }

    }
}
