// Stand-in for the game's servers: the Socket.IO room server, the web gateway (gateway.php) and the
// push service (/gcm), in one Node process on loopback, all state in memory.
const http = require('http');
const url = require('url');

const port = Number(process.env.PORT || 4567);
const botNames = ['Andi', 'Budi', 'Citra', 'Dewi', 'Eka', 'Fajar', 'Gita', 'Hadi', 'Indra', 'Joko'];
const startingCash = 1000;

const rooms = new Map();          // name -> { host, seats: Map(socket id -> seat), open, friendonly, vip, players }
const users = new Map();          // table:kind:id -> { field: value }
const queued = new Set();         // user ids waiting for a game
const registrations = new Map();  // user id -> push registration id
const messages = new Map();       // push registration id -> last message

function push(fbid, title, flid, name) {
  const registerid = registrations.get(String(fbid));
  if (registerid) {
    messages.set(registerid, title + '*' + JSON.stringify({ flid: flid, name: name }) + '*');
  }
}

function gateway(q) {
  if (q.access === 'GetName') {
    return botNames[(Number(q.id) - 1 + botNames.length) % botNames.length];
  }
  if (q.access === 'Access' || q.access === 'AccessFB') {
    const user = users.get(q.table + ':' + q.access + ':' + q.fbid) || { cash: startingCash };
    return JSON.stringify({ [q.val1]: user[q.val1] === undefined ? '' : user[q.val1], [q.val2]: user[q.val2] === undefined ? '' : user[q.val2] });
  }
  if (q.modify === 'Change' || q.modify === 'ChangeFB') {
    const key = q.table + ':' + (q.modify === 'Change' ? 'Access' : 'AccessFB') + ':' + q.fbid;
    const user = users.get(key) || { cash: startingCash };
    for (const n of ['1', '2', '3']) {
      if (q['var' + n] !== undefined) {
        user[q['var' + n]] = q['val' + n];
      }
    }
    users.set(key, user);
    return 'ok';
  }
  if (q.queue === 'Queue') {
    queued.add(q.uid);
    return 'ok';
  }
  if (q.queue === 'Unqueue') {
    queued.delete(q.uid);
    return 'ok';
  }
  if (q.queue === 'Broadcast') {
    const flid = 'queue' + Date.now();
    for (const uid of queued) {
      push(uid, 'Game is ready', flid, 'queue');
    }
    return String(queued.size);
  }
  if (q.register === 'Notification' || q.register === 'NotificationFB') {
    registrations.set(String(q.fbid), q.registerid);
    return 'ok';
  }
  if (q.method === 'PushFB' || q.method === 'Push') {
    push(q.fbid, q.fname + ' invites you', q.flid, q.fname);
    return 'ok';
  }
  if (q.method === 'PushFriendOnline') {
    push(q.fbid, q.fname + ' is online', '', q.fname + ' is waiting');
    return 'ok';
  }
  return '';
}

const server = http.createServer((request, response) => {
  const parsed = url.parse(request.url, true);
  if (parsed.pathname === '/gateway.php') {
    response.end(gateway(parsed.query));
  } else if (parsed.pathname === '/gcm') {
    response.end(messages.get(parsed.query.registerid) || '');
  } else {
    response.statusCode = 404;
    response.end();
  }
});

const io = require('socket.io')(server);

io.on('connection', (socket) => {
  socket.current = '';

  // A member leaving: the others hear its seat, or 0 when the host goes and the room closes.
  function leave() {
    const room = rooms.get(socket.current);
    socket.leave(socket.current);
    if (room && room.seats.has(socket.id)) {
      const seat = room.seats.get(socket.id);
      room.seats.delete(socket.id);
      socket.to(socket.current).emit('leave', { mid: room.host === socket.id ? 0 : seat });
      if (room.host === socket.id) {
        rooms.delete(socket.current);
      } else {
        room.players--;
      }
    }
    socket.current = '';
  }

  function enter(name) {
    socket.join(name);
    socket.current = name;
  }

  socket.on('join', (data) => {
    enter(data.room);
  });

  socket.on('getroom', (data) => {
    for (const [name, room] of rooms) {
      if (room.open && !room.friendonly && room.vip === data.vip && room.players < 4) {
        socket.emit('polled', [true, name]);
        return;
      }
    }
    socket.emit('polled', [false, '']);
  });

  socket.on('connect', (data) => {
    leave();
    if (data.room === 'lobby') {
      enter('lobby');
      return;
    }
    if (data.host) {
      rooms.set(data.room, { host: socket.id, seats: new Map([[socket.id, 1]]), open: true, friendonly: data.friendonly, vip: data.vip || 0, players: 1 });
      enter(data.room);
      socket.emit('connected', { connect: true });
      return;
    }
    const room = rooms.get(data.room);
    if (room && room.open && room.players < 4) {
      room.players++;
      room.seats.set(socket.id, room.players);
      enter(data.room);
      socket.emit('connected', { connect: true });
    } else {
      enter('lobby');
      socket.emit('connected', { connect: false });
    }
  });

  socket.on('send', (data) => {
    const room = rooms.get(data.room);
    if (!room || !room.seats.has(socket.id)) {
      return;
    }
    const rpc = { room: data.room, method: data.method, target: data.target, data: data.data, from: socket.id };
    if (data.target === 'server') {
      io.to(room.host).emit('rpc', rpc);
    } else {
      socket.to(data.room).emit('rpc', rpc);
    }
  });

  socket.on('sendto', (data) => {
    io.to(data.sendto).emit('rpc', { room: data.room, method: data.method, sendto: data.sendto, data: data.data, from: socket.id });
  });

  // The host opens, closes or recounts its room; a host coming back takes it up again.
  socket.on('toggleroom', (data) => {
    let room = rooms.get(data.room);
    if (!room) {
      leave();
      room = { host: socket.id, seats: new Map([[socket.id, 1]]), vip: 0 };
      rooms.set(data.room, room);
      enter(data.room);
    }
    if (room.host === socket.id) {
      room.open = data.open;
      room.friendonly = data.friendonly;
      room.players = data.players;
    }
  });

  socket.on('leaveroom', (data) => {
    if (socket.current === data.room) {
      leave();
    }
  });

  socket.on('reply', (data) => {
    socket.emit('reply', { message: data.message });
  });

  socket.on('info', () => {});

  socket.on('disconnect', () => {
    leave();
  });

  socket.emit('join', {});
});

server.listen(port, '127.0.0.1', () => {
  console.log('listening on 127.0.0.1:' + port);
});
