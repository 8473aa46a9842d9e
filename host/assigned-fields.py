#!/usr/bin/env python3
# Writes host/AssignedFields.txt: "Class.field" for the fields that a class's own files assign: the host leaves
# those as the code sets them.
import re, glob, os
os.chdir(os.path.join(os.path.dirname(os.path.abspath(__file__)), '..', 'src'))
out = set()
for f in glob.glob('*.cs'):
    s = open(f, encoding='utf-8-sig', errors='replace').read()
    m = re.search(r'^\s*public\s+(?:partial\s+)?class\s+(\w+)', s, re.M)
    cls = m.group(1) if m else None
    for name in re.findall(r'(?<![.\w])([A-Za-z_]\w*)\s*(?:\[[^\]]*\])?\s*=(?!=)', s):
        if cls: out.add(cls + '.' + name)
decl = set()
for f in glob.glob('*.cs'):
    s = open(f, encoding='utf-8-sig', errors='replace').read()
    decl.update(re.findall(r'public\s+([A-Z]\w*)(?:\[\])?\s+(\w+)\s*[;=]', s) and [n for _, n in re.findall(r'public\s+([A-Z]\w*)(?:\[\])?\s+(\w+)\s*[;=]', s) if _ not in ('String', 'Vector2', 'Vector3', 'Color', 'Quaternion', 'Rect', 'AnimationCurve')] or [])
out = {o for o in out if o.split('.', 1)[1] in decl}
open('../host/AssignedFields.txt', 'w').write('\n'.join(sorted(out)) + '\n')
# "field Component": components that the code gets from the object a GameObject/Transform field holds.
uses = set()
for f in glob.glob('*.cs'):
    s = open(f, encoding='utf-8-sig', errors='replace').read()
    for m in re.finditer(r'\b(\w+)\.(?:gameObject\.)?GetComponent(?:\(typeof\((\w+)\)\)|<(\w+)>|\("(\w+)"\))', s):
        uses.add(m.group(1) + ' ' + (m.group(2) or m.group(3) or m.group(4)))
    for name, short in re.findall(r'\b(\w+)\.(?:gameObject\.)?(audio|rigidbody|camera|light|particleSystem|guiText)\b', s):
        uses.add(name + ' ' + {'audio': 'AudioSource', 'rigidbody': 'Rigidbody', 'camera': 'Camera', 'light': 'Light',
                               'particleSystem': 'ParticleSystem', 'guiText': 'GUIText'}[short])
objects = set(re.findall(r'public\s+(?:GameObject|Transform)\s+(\w+)\s*[;=]', ''.join(open(f, encoding='utf-8-sig', errors='replace').read() for f in glob.glob('*.cs'))))
# "field #N": lists of scene objects that the code indexes (N: the highest number it uses + 1, at least 11, the hotbar's length, where it indexes by a variable).
lists = {}
text = ''.join(open(f, encoding='utf-8-sig', errors='replace').read() for f in glob.glob('*.cs'))
arrays = set(re.findall(r'public\s+(?:GameObject|Transform|[A-Z]\w*)\[\]\s+(\w+)\s*[;=]', text))
for name, index in re.findall(r'\b(\w+)\[([^\[\]]+)\]', text):
    if name in arrays:
        lists[name] = max(lists.get(name, 0), int(index) + 1 if index.isdigit() else 11)
lines = sorted(u for u in uses if u.split()[0] in objects) + sorted('%s #%d' % item for item in lists.items())
open('../host/FieldComponents.txt', 'w').write('\n'.join(lines) + '\n')
print(len(out))
