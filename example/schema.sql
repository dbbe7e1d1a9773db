-- Example database of ProEdit2: loaded by example/start.sh into a fresh database.
CREATE TABLE authors (
	id INT AUTO_INCREMENT PRIMARY KEY,
	name VARCHAR(50) NOT NULL,
	email VARCHAR(100) NULL
) ENGINE=InnoDB;

CREATE TABLE books (
	id INT AUTO_INCREMENT PRIMARY KEY,
	title VARCHAR(40) NOT NULL,
	author_id INT NULL,
	pages INT NULL,
	price FLOAT NULL,
	published DATETIME NULL,
	available TINYINT(1) NULL,
	description TEXT NULL,
	secret VARCHAR(200) NULL,
	cover LONGBLOB NULL,
	CONSTRAINT fk_books_author FOREIGN KEY (author_id) REFERENCES authors (id)
) ENGINE=InnoDB;

CREATE TABLE chapters (
	id INT AUTO_INCREMENT PRIMARY KEY,
	book_id INT NOT NULL,
	title VARCHAR(60) NOT NULL,
	CONSTRAINT fk_chapters_book FOREIGN KEY (book_id) REFERENCES books (id) ON DELETE CASCADE
) ENGINE=InnoDB;

CREATE TABLE categories (
	id INT AUTO_INCREMENT PRIMARY KEY,
	name VARCHAR(50) NOT NULL,
	parent_id INT NULL
) ENGINE=InnoDB;

CREATE TABLE tags (
	id INT AUTO_INCREMENT PRIMARY KEY,
	name VARCHAR(30) NOT NULL
) ENGINE=InnoDB;

CREATE TABLE book_tags (
	book_id INT NOT NULL,
	tag_id INT NOT NULL,
	PRIMARY KEY (book_id, tag_id)
) ENGINE=InnoDB;

INSERT INTO authors (name, email) VALUES
	('Ada Lovelace', 'ada@example.org'),
	('Alan Turing', 'alan@example.org'),
	('Grace Hopper', NULL);

INSERT INTO books (title, author_id, pages, price, published, available, description) VALUES
	('Book 01', 1, 110, 9.5, '2001-01-15 00:00:00', 1, '<b>First</b> book'),
	('Book 02', 2, 120, 10.5, '2002-02-15 00:00:00', 0, NULL),
	('Book 03', 3, 130, 11.5, '2003-03-15 00:00:00', 1, NULL),
	('Book 04', 1, 140, 12.5, '2004-04-15 00:00:00', 1, NULL),
	('Book 05', 2, 150, 13.5, '2005-05-15 00:00:00', 0, NULL),
	('Book 06', 3, 160, 14.5, '2006-06-15 00:00:00', 1, NULL),
	('Book 07', 1, 170, 15.5, '2007-07-15 00:00:00', 1, NULL),
	('Book 08', 2, 180, 16.5, '2008-08-15 00:00:00', 0, NULL),
	('Book 09', 3, 190, 17.5, '2009-09-15 00:00:00', 1, NULL),
	('Book 10', 1, 200, 18.5, '2010-10-15 00:00:00', 1, NULL),
	('Book 11', 2, 210, 19.5, '2011-11-15 00:00:00', 0, NULL),
	('Book 12', 3, 220, 20.5, '2012-12-15 00:00:00', 1, NULL),
	('Book 13', 1, 230, 21.5, '2013-01-15 00:00:00', 1, NULL),
	('Book 14', 2, 240, 22.5, '2014-02-15 00:00:00', 0, NULL),
	('Book 15', 3, 250, 23.5, '2015-03-15 00:00:00', 1, NULL),
	('Book 16', 1, 260, 24.5, '2016-04-15 00:00:00', 1, NULL),
	('Book 17', 2, 270, 25.5, '2017-05-15 00:00:00', 0, NULL),
	('Book 18', 3, 280, 26.5, '2018-06-15 00:00:00', 1, NULL),
	('Book 19', 1, 290, 27.5, '2019-07-15 00:00:00', 1, NULL),
	('Book 20', 2, 300, 28.5, '2020-08-15 00:00:00', 0, NULL),
	('Book 21', 3, 310, 29.5, '2021-09-15 00:00:00', 1, NULL),
	('Book 22', 1, 320, 30.5, '2022-10-15 00:00:00', 1, NULL),
	('Book 23', 2, 330, 31.5, '2023-11-15 00:00:00', 0, NULL),
	('Book 24', 3, 340, 32.5, '2024-12-15 00:00:00', 1, NULL),
	('Book 25', 1, 350, 33.5, '2025-01-15 00:00:00', 1, NULL);

INSERT INTO chapters (book_id, title) VALUES (1, 'Beginning'), (1, 'Middle'), (1, 'End'), (2, 'Only chapter');

INSERT INTO categories (name, parent_id) VALUES
	('Science', NULL), ('Fiction', NULL), ('Physics', 1), ('Biology', 1), ('Quantum', 3), ('Crime', 2);

INSERT INTO tags (name) VALUES ('classic'), ('math'), ('history');
INSERT INTO book_tags (book_id, tag_id) VALUES (1, 1), (1, 2), (2, 3);
