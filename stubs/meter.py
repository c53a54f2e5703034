#!/usr/bin/env python3
# Stand-in for the bench meter/calibrator (UT714/UT715/UT725) on its USB serial port: serves the
# line protocol on a pseudo-terminal linked as ./COMn. Lines on stdin set the measured input.
import argparse, os, pty, re, select, signal, stat, sys, tty

MEAS_ALL = 'MILL VOLT RES TRES FRES TC RTD TRTD FRTD CONT CURR LOOP FREQ'.split()
SOUR_ALL = 'MILL VOLT RES TC RTD CURR SIM FREQ PULS'.split()
# Model: (measure functions, source functions), by CONF:/SOUR: keyword.
MODELS = {'UT714': ('MILL VOLT RES TRES FRES TC RTD TRTD FRTD CONT', 'MILL VOLT RES TC RTD'),
          'UT715': ('MILL VOLT CURR LOOP FREQ CONT', 'MILL VOLT CURR SIM FREQ PULS'),
          'UT725': (' '.join(MEAS_ALL), ' '.join(SOUR_ALL))}
# FUNC? names; the reply adds "in" (measure) or "out" (source), and a sourced RES is "Rout".
NAMES = {'MILL': 'mV', 'VOLT': 'V', 'RES': 'R2', 'TRES': 'R3', 'FRES': 'R4', 'TC': 'TC',
         'RTD': 'RTD', 'TRTD': 'TRTD', 'FRTD': 'FRTD', 'CONT': 'Cont', 'CURR': 'mA',
         'LOOP': 'LOOP', 'FREQ': 'Freq', 'SIM': 'SIM', 'PULS': 'PULS'}
# Source value maxima of RANGE0, RANGE1, ...; without a RANGe command the range follows the value.
RANGES = {'MILL': (110, 1000), 'VOLT': (30,), 'RES': (400, 4000), 'CURR': (24,), 'SIM': (24,),
          'FREQ': (200, 2000, 20000), 'PULS': (100, 1000, 10000)}
# Thermocouple type: (min ℃, max ℃, µV per ℃).
TC = {'R': (0, 1767, 10), 'S': (0, 1767, 9), 'K': (-200, 1372, 41), 'E': (-200, 1000, 68),
      'J': (-200, 1200, 55), 'T': (-250, 400, 43), 'N': (-200, 1300, 30), 'B': (600, 1820, 8),
      'L': (-200, 900, 55), 'U': (-200, 600, 43)}
# RTD type: (min ℃, max ℃, R0 in Ω, alpha); resistance is R0 * (1 + alpha * T).
RTD = {'PT100': (-200, 850, 100, .00385), 'PT200': (-200, 630, 200, .00385),
       'PT500': (-200, 500, 500, .00385), 'PT1000': (-200, 650, 1000, .00385),
       'CU10': (-100, 260, 10, .00427), 'CU50': (-50, 150, 50, .00427),
       'CU100': (-50, 150, 100, .00427), 'PT100-392': (-200, 630, 100, .00392),
       'PT100-JIS': (-200, 630, 100, .003916), 'NI120': (-80, 260, 120, .00672)}


def side():
    return {'func': 'MILL', 'val': dict.fromkeys(RANGES, 0.0), 'rng': {},
            'TC': {'TYPE': 'K', 'UNIT': '℃', 'VAL:COLD': 23.0, 'VAL:TEMP': 100.0},
            'RTD': {'TYPE': 'Pt100', 'UNIT': '℃', 'VAL:TEMP': 25.0}}


st = {'model': 'UT714', 'port': 'COM3', 'mode': 0, 'ramp': '', 'input': '1.0000',
      'CONF': side(), 'SOUR': side()}


def num(s):
    return float(s.replace(',', '.'))


def conv(t, old, new):
    if old == new: return t
    return t * 1.8 + 32 if new == '℉' else (t - 32) / 1.8


def table(grp, g):
    return TC.get(g['TYPE'].upper(), TC['K']) if grp == 'TC' else RTD.get(g['TYPE'].upper(), RTD['PT100'])


def rng(d, grp):
    if grp in d['rng']: return d['rng'][grp]
    tops = RANGES[grp]
    return next((i for i, top in enumerate(tops) if abs(d['val'][grp]) <= top), len(tops) - 1)


def query(sname, grp, sub):
    """Reply to CONF:<grp>:<sub>? or SOUR:<grp>:<sub>?, or None when there is no such value."""
    d = st[sname]
    if sname == 'SOUR' and grp in RANGES:
        if sub == '': return '%.4f' % d['val'][grp]
        if sub == 'RANG': return 'RANGE%d' % rng(d, grp)
    if grp not in ('TC', 'RTD'): return None
    g = d[grp]
    if sub in ('TYPE', 'UNIT'): return g[sub]
    if sub == 'VAL:COLD' and grp == 'TC': return '%.1f%s' % (g['VAL:COLD'], g['UNIT'])
    if sub not in ('VAL:TEMP', 'VAL:VOLT' if grp == 'TC' else 'VAL:RES'): return None
    # Measure temperatures are the input typed on stdin; source ones are the set value.
    if sname == 'CONF' and ('OL' in st['input'] or st['input'] == 'ERR'): return st['input']
    t = g['VAL:TEMP'] if sname == 'SOUR' else num(st['input'])
    c = conv(t, g['UNIT'], '℃')
    if sub == 'VAL:TEMP': return '%.2f' % t
    if grp == 'TC': return '%.3f' % ((c - conv(g['VAL:COLD'], g['UNIT'], '℃')) * table(grp, g)[2] / 1000)
    return '%.2f' % (table(grp, g)[2] * (1 + table(grp, g)[3] * c))


def setting(sname, key, grp, sub, arg):
    """Applies a CONF:/SOUR: command and selects its function; False when it is not understood."""
    d = st[sname]
    g = d.get(grp) if grp in ('TC', 'RTD') else None
    if sub == '' and arg == '':
        pass
    elif sname == 'SOUR' and grp in RANGES and sub == '':
        d['val'][grp] = num(arg)
    elif sname == 'SOUR' and grp in RANGES and sub == 'RANG' and re.fullmatch(r'RANGE\d', arg.upper()):
        d['rng'][grp] = int(arg[-1])
    elif g and sub == 'TYPE' and arg:
        g['TYPE'] = arg
    elif g and sub == 'UNIT' and arg:
        new = '℉' if '℉' in arg or 'F' in arg.upper() else '℃'
        for k in g:
            if k.startswith('VAL:'): g[k] = conv(g[k], g['UNIT'], new)
        g['UNIT'] = new
    elif g and (sub == 'VAL:COLD' and grp == 'TC' or sub == 'VAL:TEMP' and sname == 'SOUR'):
        g[sub] = num(arg)
    else:
        return False
    d['func'] = key
    st['mode'] = 0 if sname == 'CONF' else 1
    return True


def percent(op):
    """SOUR:PERC:MAX|MIN|INC|DEC: moves the source value within its span, INC/DEC by 25 %."""
    d = st['SOUR']
    grp = d['func']
    if grp in ('TC', 'RTD'):
        g = d[grp]
        lo, hi = (conv(t, '℃', g['UNIT']) for t in table(grp, g)[:2])
        cur = g['VAL:TEMP']
    else:
        lo, hi = (4, 20) if grp in ('CURR', 'SIM') else (0, RANGES[grp][rng(d, grp)])
        cur = d['val'][grp]
    step = (hi - lo) / 4
    v = {'MAX': hi, 'MIN': lo, 'INC': min(hi, cur + step), 'DEC': max(lo, cur - step)}[op]
    if grp in ('TC', 'RTD'): d[grp]['VAL:TEMP'] = v
    else: d['val'][grp] = v


def read():
    d = st['CONF']
    if 'OL' in st['input'] or st['input'] == 'ERR': return st['input']
    if d['func'] == 'TC': return query('CONF', 'TC', 'VAL:VOLT')
    if d['func'] in ('RTD', 'TRTD', 'FRTD'): return query('CONF', 'RTD', 'VAL:RES')
    return st['input']


def handle(line):
    """Returns the reply line for one command, or None when the command takes no reply."""
    head, _, arg = line.partition(' ')
    arg = arg.strip()
    q = head.endswith('?')
    # Long forms such as SOURce and RANGe are cut to their upper-case short forms.
    parts = [re.sub('[a-z]+$', '', k).upper() for k in head.rstrip('?').split(':')]
    meas, sour = (s.split() for s in MODELS[st['model']])
    if q and parts == ['*IDN']:
        return 'BENCH,%s,%s-%d,1.00' % (st['model'], st['port'], os.getpid())
    if q and parts == ['FUNC']:
        key = st['SOUR' if st['mode'] else 'CONF']['func']
        name = 'R' if st['mode'] and key == 'RES' else NAMES[key]
        return '%d,%s%s' % (st['mode'], name, 'out' if st['mode'] else 'in')
    if q and parts == ['READ']:
        return read()
    if parts == ['SYST', 'ESC'] and not q:
        st['ramp'] = ''
        return None
    if parts == ['SOUR', 'RAMP']:
        if q: return st['ramp']
        if arg.upper() in ('SINGLE', 'DOUBLE', 'STEP'):
            st['ramp'] = arg.upper()
            return None
    if not q and len(parts) == 3 and parts[:2] == ['SOUR', 'PERC'] and parts[2] in ('MAX', 'MIN', 'INC', 'DEC'):
        percent(parts[2])
        return None
    if len(parts) >= 2 and (parts[0], parts[1]) in [('CONF', k) for k in MEAS_ALL] + [('SOUR', k) for k in SOUR_ALL]:
        sname, key, sub = parts[0], parts[1], ':'.join(parts[2:])
        if key not in (meas if sname == 'CONF' else sour):
            return 'ERR' if q else None
        grp = 'RTD' if key in ('TRTD', 'FRTD') else key
        if q:
            reply = query(sname, grp, sub)
            if reply is not None: return reply
        elif setting(sname, key, grp, sub, arg):
            return None
    return 'ERR'


def set_input(text):
    t = text.replace(',', '.')
    if 'OL' in t.upper():
        st['input'] = '-OL' if t.startswith('-') else 'OL'
    elif t.upper() == 'ERR':
        st['input'] = 'ERR'
    else:
        float(t)
        st['input'] = t


def main():
    ap = argparse.ArgumentParser(description='Bench meter/calibrator stand-in on a pseudo-terminal.')
    ap.add_argument('model', choices=sorted(MODELS))
    ap.add_argument('--port', default='COM3', help='link name made in the current directory')
    ap.add_argument('--log', help='log file instead of stderr')
    a = ap.parse_args()
    st['model'], st['port'] = a.model, a.port
    log = open(a.log, 'a', buffering=1, encoding='utf-8') if a.log else sys.stderr
    # The slave end stays open here, so a client may close and reopen the link.
    master, slave = pty.openpty()
    tty.setraw(slave)
    if os.path.lexists(a.port): os.unlink(a.port)
    os.symlink(os.ttyname(slave), a.port)
    for s in (signal.SIGTERM, signal.SIGINT, signal.SIGHUP):
        signal.signal(s, lambda *_: sys.exit(0))
    # A named FIFO on stdin is also held open for writing, so it never reaches EOF and each new
    # writer can set the input.
    try:
        fifo = os.readlink('/proc/self/fd/0')
        if stat.S_ISFIFO(os.stat(fifo).st_mode): os.open(fifo, os.O_WRONLY | os.O_NONBLOCK)
    except OSError:
        pass
    print('%s on %s -> %s' % (a.model, a.port, os.ttyname(slave)), file=log)
    fds, bufs = [master, 0], {master: b'', 0: b''}
    try:
        while True:
            for fd in select.select(fds, [], [])[0]:
                data = os.read(fd, 4096)
                if not data:
                    fds.remove(fd)
                    print('stdin closed, still serving %s' % a.port, file=log)
                    continue
                bufs[fd] += data
                while b'\n' in bufs[fd]:
                    line, bufs[fd] = bufs[fd].split(b'\n', 1)
                    text = line.decode('utf-8', 'replace').strip()
                    if not text: continue
                    if fd == 0:
                        try:
                            set_input(text)
                            print('input = %s' % st['input'], file=log)
                        except ValueError:
                            print('input ignored: %s' % text, file=log)
                        continue
                    try:
                        reply = handle(text)
                    except (ValueError, KeyError):
                        reply = 'ERR'
                    if reply is not None: os.write(master, (reply + '\n').encode('utf-8'))
                    print('<- %-24s -> %s' % (text, '(none)' if reply is None else reply), file=log)
    finally:
        if os.path.islink(a.port): os.unlink(a.port)


if __name__ == '__main__':
    main()
