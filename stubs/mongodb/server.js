// Stand-in for a MongoDB server: in-memory collections, answering only the commands that MongoDB.Driver
// 2.30.0 sends for the back end's calls: the OP_QUERY isMaster handshake, then over OP_MSG hello, find,
// aggregate (all LINQ), insert, update, delete, findAndModify, ping and compact. Any other command is
// refused as a server refuses an unknown one. Used by the start script and the tests in place of a real
// mongod; nothing is written to disk.
// Usage: node server.js [port]   (default 27027, binds 127.0.0.1 only)
'use strict';
const net = require('net');
const bson = require('bson');
const mingo = require('mingo');
const { Binary, Double, Int32, Long, ObjectId, EJSON } = bson;

// mingo compares two values of one class by toString(); Binary's default one decodes UTF-8 and loses bytes.
const binaryToString = Binary.prototype.toString;
Binary.prototype.toString = function (enc) {
  return enc ? binaryToString.call(this, enc) : this.sub_type + ':' + binaryToString.call(this, 'hex');
};

// Numbers are kept as plain JS numbers so that mingo can compare and compute with them. A hidden,
// non-enumerable map on the parent object remembers the fields that were an integral Double ('d')
// or an Int64 ('l'), so documents go back to the driver with the BSON types they came in with.
const TYPES = Symbol('bsonTypes');
const isPlain = (v) => v !== null && typeof v === 'object' && (Array.isArray(v) || Object.getPrototypeOf(v) === Object.prototype);
const setMarks = (o, marks) => Object.defineProperty(o, TYPES, { value: marks, writable: true, configurable: true });
const mark = (o, k, t) => { if (!o[TYPES]) setMarks(o, {}); if (t) o[TYPES][k] = t; else delete o[TYPES][k]; };
function fromWire(v) { // in place: Int32/Double/Long -> number (+ mark)
  if (isPlain(v)) for (const k of Object.keys(v)) {
    const x = v[k];
    if (x instanceof Int32) v[k] = x.value;
    else if (x instanceof Double) { v[k] = x.value; if (Number.isInteger(x.value)) mark(v, k, 'd'); }
    else if (x instanceof Long) { if (Number.isSafeInteger(x.toNumber())) { v[k] = x.toNumber(); mark(v, k, 'l'); } }
    else fromWire(x);
  }
  return v;
}
function wireNumber(x, t) {
  if (t === 'd' || !Number.isInteger(x)) return new Double(x);
  if (t === 'l' || (x | 0) !== x) return Number.isSafeInteger(x) ? Long.fromNumber(x) : new Double(x);
  return new Int32(x);
}
function toWire(v) { // a copy with explicit BSON number types
  if (!isPlain(v)) return v;
  const o = Array.isArray(v) ? [] : {}, t = v[TYPES] || {};
  for (const [k, x] of Object.entries(v)) o[k] = typeof x === 'number' ? wireNumber(x, t[k]) : x === undefined && Array.isArray(v) ? null : toWire(x);
  return o;
}
function clone(v) { // a deep copy that keeps the type marks
  if (!isPlain(v)) return v;
  const o = Array.isArray(v) ? [] : {};
  for (const k of Object.keys(v)) o[k] = clone(v[k]);
  return v[TYPES] ? setMarks(o, { ...v[TYPES] }) : o;
}
const decode = (buf) => fromWire(bson.deserialize(buf, { promoteValues: false }));
const encode = (doc) => bson.serialize(toWire(doc), { ignoreUndefined: true });
const fail = (code, codeName, msg) => Object.assign(new Error(msg), { code, codeName });

// Storage: "db.collection" -> { docs, ids (keys of the _id values in docs) }.
const colls = new Map();
function coll(db, name, create) {
  let c = colls.get(db + '.' + name);
  if (!c && create) colls.set(db + '.' + name, (c = { docs: [], ids: new Set() }));
  return c;
}
const docsOf = (db, name) => (coll(db, name) || { docs: [] }).docs;
const idKey = (id) => (id !== null && typeof id === 'object' ? EJSON.stringify(toWire({ id }), { relaxed: false }) : typeof id + ':' + id);
const opts = (db) => ({ collectionResolver: (name) => docsOf(db, name).map(clone) }); // for $lookup
const query = (db, filter) => new mingo.Query(filter || {}, opts(db));
const hasKeys = (o) => !!o && Object.keys(o).length > 0;
const isOp = (k) => k[0] === '$';
const isOpDoc = (u) => !Array.isArray(u) && Object.keys(u).some(isOp);
function withId(doc, id) { // a copy with _id as first field
  const o = Object.assign({ _id: id }, doc);
  return doc[TYPES] ? setMarks(o, doc[TYPES]) : o;
}
function project(db, doc, spec) { // mingo's projection, with the field order and type marks of the source
  const p = query(db, {}).find([doc], spec).next(), o = {};
  for (const k of [...Object.keys(doc), ...Object.keys(p)]) if (k in p) o[k] = p[k];
  return doc[TYPES] ? setMarks(o, { ...doc[TYPES] }) : o;
}
function eachWrite(list, ordered, write) { // runs the writes of one insert/update; returns their write errors
  const writeErrors = [];
  for (const [index, x] of (list || []).entries()) {
    try { write(x, index); } catch (e) {
      writeErrors.push({ index, code: e.code || 2, errmsg: e.message });
      if (ordered !== false) break;
    }
  }
  return writeErrors.length ? { writeErrors } : {};
}
function insertDoc(c, ns, doc) {
  const d = '_id' in doc ? doc : withId(doc, new ObjectId()), k = idKey(d._id);
  if (c.ids.has(k)) throw fail(11000, 'DuplicateKey', `E11000 duplicate key error collection: ${ns} index: _id_ dup key: { _id: ${EJSON.stringify(toWire({ id: d._id }).id)} }`);
  c.ids.add(k);
  c.docs.push(d);
  return d;
}
function removeDocs(c, hits) {
  c.docs = c.docs.filter((d) => !hits.has(d));
  hits.forEach((d) => c.ids.delete(idKey(d._id)));
  return hits.size;
}
function replaceInPlace(doc, repl) { // keeps the object and its _id; returns whether anything changed
  const before = encode(doc);
  for (const k of Object.keys(doc)) if (k !== '_id') delete doc[k];
  for (const k of Object.keys(repl)) if (k !== '_id') doc[k] = repl[k];
  setMarks(doc, { ...(repl[TYPES] || {}) });
  return !before.equals(encode(doc));
}
function markPath(doc, path, marks) { // after $set of a number, keep the BSON type the driver sent
  const parts = path.split('.'), last = parts.pop();
  let o = doc;
  for (const p of parts) if (!isPlain((o = o[p]))) return;
  if (typeof o[last] === 'number') mark(o, last, marks && marks[path]);
}
function applyUpdate(db, doc, u, arrayFilters, inserting) { // returns whether doc changed
  if (Array.isArray(u)) return replaceInPlace(doc, new mingo.Aggregator(u, opts(db)).run([clone(doc)])[0]);
  if (!isOpDoc(u)) return replaceInPlace(doc, u);
  const { $setOnInsert, ...rest } = u;
  let changed = false;
  for (const m of [rest, inserting && $setOnInsert ? { $set: $setOnInsert } : {}]) {
    if (!hasKeys(m)) continue;
    changed = mingo.update(doc, m, arrayFilters || [], undefined, { cloneMode: 'none', queryOptions: opts(db) }).length > 0 || changed;
    for (const op of ['$set', '$min', '$max']) for (const path of Object.keys(m[op] || {})) markPath(doc, path, m[op][TYPES]);
  }
  return changed;
}
function seed(filter, out) { // the equality fields of an upsert's filter
  for (const [k, v] of Object.entries(filter || {})) {
    if (k === '$and') v.forEach((f) => seed(f, out));
    else if (!isOp(k) && !(isPlain(v) && isOpDoc(v))) {
      out[k] = v;
      if (typeof v === 'number') mark(out, k, filter[TYPES] && filter[TYPES][k]);
    }
  }
  return out;
}
function upsert(db, c, ns, filter, u, arrayFilters) {
  const eq = seed(filter, {});
  let doc = '_id' in eq ? { _id: eq._id } : {}; // mingo's $set refuses to touch _id
  delete eq._id;
  if (hasKeys(eq)) applyUpdate(db, doc, { $set: eq });
  if (Array.isArray(u) || isOpDoc(u)) applyUpdate(db, doc, u, arrayFilters, true);
  else doc = '_id' in u || !('_id' in doc) ? u : withId(u, doc._id);
  return insertDoc(c, ns, doc);
}
// Every result goes back in the first batch (cursor id 0): the driver then sends no getMore.
function cursor(db, name, docs) {
  return { cursor: { firstBatch: docs, id: Long.fromNumber(0), ns: db + '.' + name }, ok: 1 };
}

const commands = {
  hello: (db, cmd) => ({
    [cmd.hello !== undefined ? 'isWritablePrimary' : 'ismaster']: true, helloOk: true, maxBsonObjectSize: 16777216,
    maxMessageSizeBytes: 48000000, maxWriteBatchSize: 100000, localTime: new Date(), logicalSessionTimeoutMinutes: 30,
    connectionId: 1, minWireVersion: 0, maxWireVersion: 17, readOnly: false, ok: 1 }),
  find(db, cmd) {
    let cur = query(db, cmd.filter).find(docsOf(db, cmd.find));
    if (hasKeys(cmd.sort)) cur = cur.sort(cmd.sort);
    if (cmd.skip) cur = cur.skip(cmd.skip);
    if (cmd.limit) cur = cur.limit(Math.abs(cmd.limit));
    const docs = cur.all();
    return cursor(db, cmd.find, hasKeys(cmd.projection) ? docs.map((d) => project(db, d, cmd.projection)) : docs);
  },
  // Every LINQ query of the driver comes as an aggregate; the input is cloned since some stages mutate it.
  aggregate(db, cmd) {
    const docs = new mingo.Aggregator(cmd.pipeline || [], opts(db)).run(docsOf(db, cmd.aggregate).map(clone));
    return cursor(db, cmd.aggregate, docs);
  },
  insert(db, cmd) {
    const c = coll(db, cmd.insert, true);
    let n = 0;
    const errors = eachWrite(cmd.documents, cmd.ordered, (doc) => insertDoc(c, db + '.' + cmd.insert, doc) && n++);
    return { n, ...errors, ok: 1 };
  },
  update(db, cmd) {
    const c = coll(db, cmd.update, true), upserted = [];
    let n = 0, nModified = 0;
    const errors = eachWrite(cmd.updates, cmd.ordered, (u, index) => {
      const hits = query(db, u.q).find(c.docs).all();
      for (const d of u.multi ? hits : hits.slice(0, 1)) { n++; if (applyUpdate(db, d, u.u, u.arrayFilters)) nModified++; }
      if (!hits.length && u.upsert) { upserted.push({ index, _id: upsert(db, c, db + '.' + cmd.update, u.q, u.u, u.arrayFilters)._id }); n++; }
    });
    return { n, nModified, ...(upserted.length ? { upserted } : {}), ...errors, ok: 1 };
  },
  delete(db, cmd) {
    const c = coll(db, cmd.delete);
    let n = 0;
    for (const del of c ? cmd.deletes || [] : []) n += removeDocs(c, new Set(query(db, del.q).find(c.docs).all().slice(0, del.limit ? 1 : undefined)));
    return { n, ok: 1 };
  },
  findAndModify(db, cmd) {
    const c = coll(db, cmd.findAndModify, true);
    let cur = query(db, cmd.query).find(c.docs);
    if (hasKeys(cmd.sort)) cur = cur.sort(cmd.sort);
    const doc = cur.limit(1).all()[0], out = (d) => (d && hasKeys(cmd.fields) ? project(db, d, cmd.fields) : d || null);
    if (cmd.remove) return { lastErrorObject: { n: doc ? removeDocs(c, new Set([doc])) : 0 }, value: out(doc), ok: 1 };
    if (doc) {
      const before = clone(doc);
      applyUpdate(db, doc, cmd.update || {}, cmd.arrayFilters);
      return { lastErrorObject: { n: 1, updatedExisting: true }, value: out(cmd.new ? doc : before), ok: 1 };
    }
    if (!cmd.upsert) return { lastErrorObject: { n: 0, updatedExisting: false }, value: null, ok: 1 };
    const d = upsert(db, c, db + '.' + cmd.findAndModify, cmd.query, cmd.update || {}, cmd.arrayFilters);
    return { lastErrorObject: { n: 1, updatedExisting: false, upserted: d._id }, value: cmd.new ? out(d) : null, ok: 1 };
  },
};
commands.isMaster = commands.ismaster = commands.hello;
// ping and compact: CDatabaseMongo sends them (the compaction task of 012); nothing is stored on disk to compact.
for (const name of ['ping', 'compact']) commands[name] = () => ({ ok: 1 });

function run(db, cmd) {
  const name = Object.keys(cmd)[0];
  let reply;
  try {
    if (!Object.prototype.hasOwnProperty.call(commands, name)) throw fail(59, 'CommandNotFound', `no such command: '${name}'`);
    reply = commands[name](db, cmd);
  } catch (e) {
    reply = { ok: 0, errmsg: e.message, code: e.code || 2, codeName: e.codeName || 'BadValue' };
  }
  reply.ok = new Double(reply.ok); // a real server sends ok as a double
  return reply;
}

let nextRequestId = 1;
function message(responseTo, opCode, prefix, doc) { // header: messageLength, requestID, responseTo, opCode
  const head = Buffer.alloc(16), body = encode(doc);
  [16 + prefix.length + body.length, nextRequestId++, responseTo, opCode].forEach((v, i) => head.writeInt32LE(v, 4 * i));
  return Buffer.concat([head, prefix, body]);
}
function handle(sock, msg) {
  const requestId = msg.readInt32LE(4), opCode = msg.readInt32LE(12);
  if (opCode === 2004) { // legacy OP_QUERY: only the driver's first isMaster on admin.$cmd
    const nsEnd = msg.indexOf(0, 20), p = nsEnd + 9; // after flags, the name, numberToSkip, numberToReturn
    let cmd = decode(msg.subarray(p, p + msg.readInt32LE(p)));
    if (cmd.$query) cmd = cmd.$query;
    const prefix = Buffer.alloc(20); // OP_REPLY: responseFlags, cursorID, startingFrom, numberReturned = 1
    prefix.writeInt32LE(1, 16);
    return sock.write(message(requestId, 1, prefix, run(msg.toString('utf8', 20, nsEnd).split('.')[0], cmd)));
  }
  if (opCode !== 2013) throw new Error('unsupported opCode ' + opCode);
  const flags = msg.readUInt32LE(16), end = msg.length - (flags & 1 ? 4 : 0); // bit 0: checksumPresent
  let p = 20, body = {};
  const sequences = [];
  while (p < end) {
    const kind = msg[p++], size = msg.readInt32LE(p);
    if (kind === 0) body = decode(msg.subarray(p, p + size));
    else { // kind 1: a document sequence, e.g. the documents of an InsertMany
      const idEnd = msg.indexOf(0, p + 4), docs = [];
      for (let q = idEnd + 1; q < p + size; q += msg.readInt32LE(q)) docs.push(decode(msg.subarray(q, q + msg.readInt32LE(q))));
      sequences.push([msg.toString('utf8', p + 4, idEnd), docs]);
    }
    p += size;
  }
  for (const [id, docs] of sequences) body[id] = docs;
  const reply = run(body.$db || 'admin', body);
  if (!(flags & 2)) sock.write(message(requestId, 2013, Buffer.alloc(5), reply)); // bit 1: moreToCome (w:0), no answer
}

const server = net.createServer((sock) => {
  let chunks = [], size = 0;
  sock.on('error', () => {});
  sock.on('data', (chunk) => {
    chunks.push(chunk);
    size += chunk.length;
    while (size >= 4) {
      if (chunks[0].length < 4) chunks = [Buffer.concat(chunks)];
      const len = chunks[0].readInt32LE(0);
      if (len < 16) return sock.destroy();
      if (size < len) return;
      const all = chunks.length === 1 ? chunks[0] : Buffer.concat(chunks);
      chunks = size > len ? [all.subarray(len)] : [];
      size -= len;
      try { handle(sock, all.subarray(0, len)); } catch (e) { console.error('mongodb stand-in:', e); return sock.destroy(); }
    }
  });
});
const port = Number(process.argv[2] || 27027);
server.listen(port, '127.0.0.1', () => console.log(`mongodb stand-in listening on 127.0.0.1:${port}`));
for (const sig of ['SIGTERM', 'SIGINT']) process.on(sig, () => { server.close(); process.exit(0); });
