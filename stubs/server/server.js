// Stand-in for the app's web services, its chat-room socket.io server, the phone mini-program sign-in and the coin shop (one Node process).
'use strict';
const http = require('http');
const net = require('net');
const fs = require('fs');
const path = require('path');
const crypto = require('crypto');
const { Server } = require('socket.io');

const HOST = '127.0.0.1';
const PORT = Number(process.env.PORT) || 5080;
const VOICE_PORT = Number(process.env.VOICE_PORT) || 5081;
const D = JSON.parse(fs.readFileSync(path.join(__dirname, 'data.json'), 'utf8'));
const IMG_DIR = path.join(__dirname, 'img');

// ---------- catalogue helpers ----------
const img = (name) => `https://img.vrportal.example/img/${name}.png`;
const media = (kind, no, suffix = '') => `https://media.vrportal.example/${kind}/${no}${suffix}.m3u8`;
const FRAME = ['360', '180', '180-3D', 'flat']; // frameMode -> player name
D.videos.forEach((v) => { v.kind = 'vod'; });
D.lives.forEach((l) => { l.kind = 'live'; });
const orgOf = (it) => D.orgs.find((o) => o.userId === it.userId);
const inOrg = (o) => (it) => it.userId === o.userId;
const inTopic = (t) => (it) => it.topicNo === t.topicNo;
const views = new Map(); // item no -> views since start
const viewNum = (it) => it.viewNum + (views.get(it.no) || 0);
const sum = (list, f) => list.reduce((s, x) => s + f(x), 0);

// ---------- members, login codes, tokens ----------
const members = new Map(); // rec_no (device serial) -> member
const codes = new Map(); // one-time login code -> rec_no
const tokens = new Map(); // token -> rec_no
function memberFor(sn) {
  if (!members.has(sn)) {
    members.set(sn, {
      sn, memberNo: 'M' + (10001 + members.size), balance: 0,
      bought: new Set(), follows: new Set(D.defaultFollows), history: { vod: [], live: [] },
    });
  }
  return members.get(sn);
}
function auth(req) {
  const m = /^Bearer\s+(\S+)$/i.exec(req.headers.authorization || '');
  const sn = m && tokens.get(m[1]);
  return sn ? members.get(sn) : null;
}
const key = (it) => it.kind + ':' + it.no;
const granted = (it, m) => it.empowerType === 0 || (!!m && m.bought.has(key(it)));
function watched(it, m) { // add to the member's history, most recent first, no duplicates
  const h = m.history[it.kind];
  const i = h.indexOf(it.no);
  if (i >= 0) h.splice(i, 1);
  h.unshift(it.no);
}
function page(q, list) {
  const num = Math.max(1, parseInt(q.get('pageNum'), 10) || 1);
  const size = Math.min(100, Math.max(1, parseInt(q.get('pageSize'), 10) || 10));
  return { count: list.length, data: list.slice((num - 1) * size, num * size) };
}

// ---------- reply shapes (one per *Data class) ----------
function orgDto(o, m) { // AreaPageData / FollowedPageData
  const vids = D.videos.filter(inOrg(o)), lives = D.lives.filter(inOrg(o));
  return {
    followed: !!m && m.follows.has(o.userId),
    userDetailsDTO: { corpName: o.corpName, logoUrl: img(o.logo), shareImage: img(o.logo), shareText: o.shareText, wxaQrcode: img(o.logo) },
    userId: o.userId,
    userDomainPrefixDTO: { tenant: o.tenant, user: o.user },
    userStatDTO: {
      followTotal: o.followBase + [...members.values()].filter((x) => x.follows.has(o.userId)).length,
      imageTotal: o.imageTotal, liveTotal: lives.length, videoTotal: vids.length,
      viewTotal: sum(vids, viewNum) + sum(lives, viewNum),
    },
  };
}
function homeVideo(v, m) { // VideoPageData
  const o = orgOf(v);
  return {
    corpName: o.corpName, frameType: !!v.frameType, logoUrl: img(o.logo), tenant: o.tenant, user: o.user,
    videoDesc: v.desc, videoNo: v.no, videoThumb: img(v.img), videoTitle: v.title, videoUrl: media('vod', v.no),
    videoUrlLow: media('vod', v.no, '_480'), vodeoUrlMedium: media('vod', v.no, '_720'), status: granted(v, m) ? 1 : 0,
    frameMode: v.frameMode, codedHeight: v.codedHeight, codedWidth: v.codedWidth, empowerType: v.empowerType,
  };
}
const historyVideo = (v) => { const { corpName, status, ...r } = homeVideo(v, null); return r; }; // HistoryVideoPageData
const orgVideo = (v) => ({ // AreaVideoPageDatas
  framePlayer: FRAME[v.frameMode], frameType: v.frameType, pubTime: v.pubTime, videoDesc: v.desc, videoLength: v.length,
  videoLogo: img(orgOf(v).logo), videoNo: v.no, videoThumb: img(v.img), videoTitle: v.title, videoUrl: media('vod', v.no),
  videoUrlLow: media('vod', v.no, '_480'), videoUrlMedium: media('vod', v.no, '_720'), viewNum: viewNum(v),
  frameMode: v.frameMode, empowerType: v.empowerType,
});
const previewVideo = (v) => ({ // SpecialvideosData
  frameType: !!v.frameType, pubTime: v.pubTime, videoLength: v.length, videoNo: v.no, videoThumb: img(v.img), videoTitle: v.title,
});
const topicVideo = (v) => ({ ...previewVideo(v), empowerType: v.empowerType, frameMode: v.frameMode }); // AreaVideoPageData
function homeLive(l, m) { // LivePageData
  const o = orgOf(l);
  return {
    corpName: o.corpName, frameType: !!l.frameType, liveDesc: l.desc, liveNo: l.no, liveTitle: l.title, logoUrl: img(o.logo),
    rtmpPlayUrl: media('live', l.no), snapshotPlayUrl: img(l.img), tenant: o.tenant, user: o.user, viewNum: viewNum(l),
    status: granted(l, m) ? 1 : 0, frameMode: l.frameMode, empowerType: l.empowerType,
  };
}
const orgLive = (l, m) => ({ // AreaLivePageData
  eachCost: l.eachCost, status: granted(l, m) ? 1 : 0, framePlayer: FRAME[l.frameMode], frameType: l.frameType,
  liveBtm: l.beginTm, liveDesc: l.desc, liveEtm: l.endTm, liveLogo: img(orgOf(l).logo), liveNo: l.no, liveTitle: l.title,
  snapshotPlayUrl: img(l.img), showViewNum: !!l.showViewNum, topicNo: l.topicNo || null, viewNum: viewNum(l), empowerType: l.empowerType,
});
const topicLive = (l, m) => ({ // AreaRageLivePageData
  frameType: l.frameType, liveDesc: l.desc, liveMoblieUrl: media('live', l.no), liveNo: l.no, liveNotice: l.notice,
  livePcUrl: media('live', l.no), liveShortName: l.shortName, liveTitle: l.title, snapshotLastUrl: img(l.img),
  snapshotPlayUrl: img(l.img), empowerType: l.empowerType, status: granted(l, m) ? 1 : 0,
});
function historyLive(l, m) { // HistoryLivePageData
  const o = orgOf(l);
  return {
    corpName: o.corpName, frameType: !!l.frameType, logoUrl: img(o.logo), tenant: o.tenant, user: o.user, liveDesc: l.desc,
    liveNo: l.no, liveTitle: l.title, liveLogo: img(o.logo), liveMoblieUrl: media('live', l.no), livePcUrl: media('live', l.no),
    status: granted(l, m) ? 1 : 0, frameMode: l.frameMode, rtmpPlayUrl: media('live', l.no), showViewNum: l.showViewNum,
    snapshotPlayUrl: img(l.img), empowerType: l.empowerType,
  };
}
function homeTopic(t) { // SpecialPageData
  const o = orgOf(t);
  return {
    corpName: o.corpName, logoUrl: img(o.logo), tenant: o.tenant, thumbImage: img(t.img), title: t.title, topicNo: t.topicNo,
    user: o.user, beginTm: t.beginTm, endTm: t.endTm, videos: D.videos.filter(inTopic(t)).slice(0, 4).map(previewVideo),
  };
}
function orgTopic(t) { // AreaSpecialPageData
  const o = orgOf(t);
  return {
    adImage: img(t.img), bannerImage: img(t.img), beginTm: t.beginTm, endTm: t.endTm, intro: t.intro, logoImage: img(o.logo),
    shareImage: img(t.img), sketch: t.sketch, sponsor: t.sponsor, thumbImage: img(t.img), title: t.title, topicNo: t.topicNo,
    viewNum: sum(D.videos.filter(inTopic(t)), viewNum) + sum(D.lives.filter(inTopic(t)), viewNum), user: o.user, tenant: o.tenant,
  };
}
const videoDetail = (v, m) => ({ // VideoByVideoNoPageData
  id: v.id, videoNo: v.no, userId: v.userId, frameType: v.frameType, frameMode: v.frameMode, videoTitle: v.title,
  videoDesc: v.desc, videoThumb: img(v.img), videoLogo: img(orgOf(v).logo), videoUrl: media('vod', v.no),
  videoUrlMedium: media('vod', v.no, '_720'), videoUrlLow: media('vod', v.no, '_480'), codedWidth: v.codedWidth,
  codedHeight: v.codedHeight, eachCost: v.eachCost, status: granted(v, m), accessPassword: v.accessPassword || null,
  showViewDesc: viewNum(v) + '次观看', eachCostEndTime: m && m.bought.has(key(v)) ? '2099-12-31 23:59:59' : null,
  empowerType: v.empowerType,
});
const liveDetail = (l, m) => ({ // LiveByVideoNoPageData
  id: l.id, liveNo: l.no, userId: l.userId, frameType: l.frameType, frameMode: l.frameMode, liveTitle: l.title,
  liveDesc: l.desc, liveThumb: img(l.img), liveLogo: img(orgOf(l).logo), rtmpPlayUrl: media('live', l.no),
  codedWidth: l.codedWidth, codedHeight: l.codedHeight, eachCost: l.eachCost, status: granted(l, m) ? 1 : 0,
  accessPassword: l.accessPassword || null, empowerType: l.empowerType,
});

// ---------- socket.io (chat room) ----------
const devices = new Map(); // rec_no -> Set of sockets
let io;
function toDevice(sn, msg) {
  const set = devices.get(sn);
  if (set) for (const s of set) s.emit('new_msg', msg);
  return set ? set.size : 0;
}

// ---------- routes ----------
const OK = (msg = 'ok', extra = {}) => ({ code: 200, msg, ...extra });
const fail = (code, msg) => ({ code, msg });
const NO_LOGIN = fail(401, '请先登录');
function findOrg(tenant, user) { return D.orgs.find((o) => o.tenant === tenant && o.user === user); }
function findTopic(o, q) { return D.topics.find((t) => t.topicNo === q.get('topicNo') && t.userId === o.userId); }

function details(list, shape, field, param) { // getByVideoNo / getByLiveNo
  return ({ q, m, o }) => {
    const it = list.find((x) => x.no === q.get(param) && x.userId === o.userId);
    if (!it) return fail(404, '内容不存在');
    if (granted(it, m) && !it.accessPassword) {
      views.set(it.no, (views.get(it.no) || 0) + 1);
      if (m) watched(it, m);
    }
    return { code: 200, msg: 'ok', user: o.user, tenant: o.tenant, [field]: shape(it, m) };
  };
}

const routes = [ // [method, path (string or RegExp for /{tenant}/{user}/...), handler]
  ['GET', '/v1/operate/getNoticeList', ({ q }) => {
    const p = page(q, D.notices);
    return { code: 200, msg: 'ok', count: p.count, data: p.data.map((n) => ({ content: n.content, id: n.id, thumb: img(n.img) })) };
  }],
  ['GET', '/tenant/portal/v1/material/giftList', () =>
    ({ code: 200, data: D.gifts.map((g) => ({ cost: g.cost, id: g.id, imgUrl: img(g.img), name: g.name })), msg: 'ok' })],
  ['GET', '/v1/operate/videoList', ({ q, m }) => {
    const p = page(q, D.videos);
    return { code: 200, count: p.count, data: p.data.map((v) => homeVideo(v, m)), msg: 'ok' };
  }],
  ['GET', '/v1/operate/liveList', ({ q, m }) => {
    const p = page(q, D.lives);
    return { code: 200, count: p.count, data: p.data.map((l) => homeLive(l, m)) };
  }],
  ['GET', '/v1/operate/topicList', ({ q }) => {
    const p = page(q, D.topics);
    return { code: 200, count: p.count, data: p.data.map(homeTopic) };
  }],
  ['GET', '/v1/operate/tenantList', ({ q, m }) => {
    const p = page(q, D.orgs);
    return { code: 200, count: p.count, data: p.data.map((o) => orgDto(o, m)), msg: 'ok' };
  }],
  ['GET', 'videoList', ({ q, o }) => {
    const p = page(q, D.videos.filter(inOrg(o)));
    return { code: 200, count: p.count, data: p.data.map(orgVideo), msg: 'ok' };
  }],
  ['GET', 'liveList', ({ q, m, o }) => {
    const p = page(q, D.lives.filter(inOrg(o)));
    return { code: 200, count: p.count, data: p.data.map((l) => orgLive(l, m)), msg: 'ok' };
  }],
  ['GET', 'topicList', ({ q, o }) => {
    const p = page(q, D.topics.filter(inOrg(o)));
    return { code: 200, count: p.count, data: p.data.map(orgTopic), msg: 'ok' };
  }],
  ['GET', 'topic/videoList', ({ q, o }) => {
    const t = findTopic(o, q);
    if (!t) return fail(404, '专题不存在');
    const p = page(q, D.videos.filter(inTopic(t)));
    return { code: 200, count: p.count, data: p.data.map(topicVideo), msg: 'ok' };
  }],
  ['GET', 'topic/liveList', ({ q, m, o }) => {
    const t = findTopic(o, q);
    if (!t) return fail(404, '专题不存在');
    return { code: 200, data: page(q, D.lives.filter(inTopic(t))).data.map((l) => topicLive(l, m)), msg: 'ok' };
  }],
  ['GET', 'video/getByVideoNo', details(D.videos, videoDetail, 'video', 'videoNo')],
  ['GET', 'live/getByLiveNo', details(D.lives, liveDetail, 'live', 'liveNo')],
  ['POST', 'chatroom/liked/live', ({ q }) => {
    if (!q.get('liveNo')) return fail(400, '缺少 liveNo');
    io.emit('new_msg', { effect: 'liked', extra: q.get('liveNo') });
    return OK('点赞成功');
  }],
  ['POST', 'm/chatroom/giveGift/live', ({ m, body }) => {
    if (!m) return NO_LOGIN;
    const fields = ['cost', 'id', 'imgUrl', 'name', 'recNo', 'userHead', 'userName'];
    if (!body || fields.some((f) => !(f in body))) return fail(400, '礼物信息不完整');
    const g = D.gifts.find((x) => x.id === Number(body.id));
    if (!g || g.cost !== Number(body.cost)) return fail(400, '礼物不存在');
    if (m.balance < g.cost) return fail(400, '余额不足，请先充值');
    m.balance -= g.cost;
    io.emit('new_msg', { effect: 'gift', extra: g.name, cost: g.cost, id: g.id, imgUrl: body.imgUrl, recNo: body.recNo, userHead: body.userHead, userName: body.userName });
    return OK('打赏成功');
  }],
  ['POST', 'm/doPayForVisit', ({ q, m, o }) => {
    if (!m) return NO_LOGIN;
    const list = { vod: D.videos, live: D.lives }[q.get('category')];
    if (!list) return fail(400, 'category 应为 vod 或 live');
    const it = list.find((x) => x.no === q.get('liveNo') && x.userId === o.userId);
    if (!it) return fail(404, '内容不存在');
    if (granted(it, m)) return OK(it.empowerType === 0 ? '免费内容，无需支付' : '已购买');
    if (m.balance < it.eachCost) return fail(400, '余额不足，请先充值');
    m.balance -= it.eachCost;
    m.bought.add(key(it));
    watched(it, m);
    return OK('支付成功');
  }],
  ['GET', '/v1/login/miniapp', ({ q }) => {
    const sn = codes.get(q.get('code'));
    if (!sn) return { code: 400, msg: '登录码无效或已使用', token: null };
    codes.delete(q.get('code'));
    const token = crypto.randomBytes(16).toString('hex');
    tokens.set(token, sn);
    return { code: 200, msg: '登录成功', token };
  }],
  ['GET', '/v1/m/personal', ({ m }) => (!m ? NO_LOGIN : {
    code: 200, msg: 'ok',
    user: { memberNo: m.memberNo, nickname: 'Viewer ' + m.sn.slice(-4), avatarUrl: img('avatar'), balance: m.balance,
      weixinOpenid: 'oWx' + m.memberNo, weixinOpenidMp: 'oMp' + m.memberNo },
  })],
  ['POST', '/v1/m/logout', ({ req, m }) => {
    if (!m) return NO_LOGIN;
    tokens.delete(/^Bearer\s+(\S+)$/i.exec(req.headers.authorization)[1]);
    return OK('已退出');
  }],
  ['GET', '/v1/m/followedList', ({ q, m }) => {
    if (!m) return NO_LOGIN;
    const p = page(q, D.orgs.filter((o) => m.follows.has(o.userId)));
    return { code: 200, count: p.count, data: p.data.map((o) => orgDto(o, m)), msg: 'ok' };
  }],
  ['GET', '/v1/m/history/videoList', ({ q, m }) => {
    if (!m) return NO_LOGIN;
    const p = page(q, m.history.vod.map((no) => D.videos.find((v) => v.no === no)));
    return { code: 200, count: p.count, data: p.data.map(historyVideo), msg: 'ok' };
  }],
  ['GET', '/v1/m/history/liveList', ({ q, m }) => {
    if (!m) return NO_LOGIN;
    const p = page(q, m.history.live.map((no) => D.lives.find((l) => l.no === no)));
    return { code: 200, count: p.count, data: p.data.map((l) => historyLive(l, m)), msg: 'ok' };
  }],
  // outside services: phone mini-program and coin shop
  ['POST', '/stub/miniapp/login', ({ q }) => {
    const sn = q.get('rec_no');
    if (!sn) return fail(400, '缺少 rec_no');
    memberFor(sn);
    for (const [c, s] of codes) if (s === sn) codes.delete(c); // only the newest code is valid
    let code;
    do code = String(100000 + crypto.randomInt(900000)); while (codes.has(code));
    codes.set(code, sn);
    const delivered = toDevice(sn, { effect: 'miniapplogin', extra: code });
    return OK('ok', { extra: code, delivered });
  }],
  ['POST', '/stub/miniapp/logout', ({ q }) => {
    const sn = q.get('rec_no');
    if (!sn) return fail(400, '缺少 rec_no');
    for (const [t, s] of tokens) if (s === sn) tokens.delete(t);
    const delivered = toDevice(sn, { effect: 'miniapplogout' });
    return OK('ok', { delivered });
  }],
  ['POST', '/stub/topup', ({ q }) => {
    const sn = q.get('rec_no'), amount = Number(q.get('amount'));
    if (!sn || !Number.isInteger(amount) || amount <= 0) return fail(400, '需要 rec_no 和正整数 amount');
    const m = memberFor(sn);
    m.balance += amount;
    return OK('充值成功', { balance: m.balance });
  }],
];

function route(method, p) { // -> { r: route, o: organisation } or { code }
  const orgPath = /^\/([^/]+)\/([^/]+)\/v1\/(.+)$/.exec(p);
  for (const r of routes) {
    let o = null;
    if (r[1].startsWith('/')) { if (r[1] !== p) continue; }
    else if (!orgPath || orgPath[3] !== r[1] || !(o = findOrg(orgPath[1], orgPath[2]))) continue;
    return r[0] === method ? { r, o } : { code: 405 };
  }
  if (orgPath && routes.some((r) => r[1] === orgPath[3])) return { code: 404, msg: '机构不存在' };
  return { code: 404 };
}

function send(res, status, obj) {
  res.writeHead(status, { 'Content-Type': 'application/json; charset=utf-8' });
  res.end(JSON.stringify(obj));
}

const server = http.createServer((req, res) => {
  const url = new URL(req.url, 'http://stub');
  console.log(req.method, url.pathname + url.search);
  const pic = /^\/img\/([\w-]+\.png)$/.exec(url.pathname);
  if (pic && req.method === 'GET') {
    return fs.readFile(path.join(IMG_DIR, pic[1]), (err, buf) => {
      if (err) return send(res, 404, fail(404, 'no picture ' + pic[1]));
      res.writeHead(200, { 'Content-Type': 'image/png' });
      res.end(buf);
    });
  }
  const found = route(req.method, url.pathname);
  if (!found.r) return send(res, found.code, fail(found.code, found.msg || `no route ${req.method} ${url.pathname}`));
  const chunks = [];
  req.on('data', (c) => chunks.push(c));
  req.on('end', () => {
    let body = null;
    const text = Buffer.concat(chunks).toString('utf8');
    if (text.trim()) try { body = JSON.parse(text); } catch { return send(res, 200, fail(400, 'body is not JSON')); }
    // Application answers go out with HTTP 200; success or failure is the JSON `code`.
    send(res, 200, found.r[2]({ req, q: url.searchParams, m: auth(req), o: found.o, body }));
  });
});

io = new Server(server, { cors: { origin: '*' } });
io.on('connection', (socket) => {
  let sn = null;
  socket.on('login', (payload, ack) => {
    let p = payload;
    if (typeof p === 'string') try { p = JSON.parse(p); } catch { p = null; }
    if (!p || !p.rec_no) return;
    if (sn) devices.get(sn)?.delete(socket);
    sn = String(p.rec_no);
    if (!devices.has(sn)) devices.set(sn, new Set());
    devices.get(sn).add(socket);
    console.log('socket login', sn);
    io.emit('update_online_count', { count: devices.size });
    if (typeof ack === 'function') ack({ code: 200, msg: 'ok' });
  });
  socket.on('disconnect', () => {
    if (!sn || !devices.has(sn)) return;
    devices.get(sn).delete(socket);
    if (!devices.get(sn).size) devices.delete(sn);
  });
});

// ---------- TCP voice room: each line goes to every other member ----------
const voiceClients = new Set();
const voice = net.createServer((c) => {
  voiceClients.add(c);
  c.setEncoding('utf8');
  let buf = '';
  c.on('data', (d) => {
    buf += d;
    let i;
    while ((i = buf.indexOf('\n')) >= 0) {
      const line = buf.slice(0, i + 1);
      buf = buf.slice(i + 1);
      for (const other of voiceClients) if (other !== c && !other.destroyed) other.write(line);
    }
  });
  c.on('close', () => voiceClients.delete(c));
  c.on('error', () => voiceClients.delete(c));
});

let listening = 0;
const ready = () => { if (++listening === 2) console.log(`server ready on ${HOST}:${PORT}, voice on ${VOICE_PORT}`); };
server.listen(PORT, HOST, ready);
voice.listen(VOICE_PORT, HOST, ready);
